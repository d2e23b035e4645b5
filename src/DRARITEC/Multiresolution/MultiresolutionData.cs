/*
 * Holds, as a Unity asset loaded from Resources, the settings for choosing a UI resolution tier.
 * These are an ordered list of tiers, each with a pixel size, a height ceiling and name-to-path
 * tables for fonts and material textures, plus per-screen overrides of the UI height and an
 * authoring size. OnEnable fills defaults into a freshly created asset, and Load fetches the asset
 * by its fixed name. The nested lookups return the first matching entry, or a not-found value,
 * instead of throwing. The last tier is exposed as the source atlas tier and the rest as tiers
 * dependent on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRARITEC.Multiresolution
{
    using UnityEngine;

    public class MultiresolutionData : ScriptableObject
    {
        public const string FileName = "MultiresolutionData";

        [Serializable]
        public class ResolutionData
        {
            [Serializable]
            public class StringKeyValue
            {
                public string Key;
                public string Value;

                /// <summary>
                /// Returns the Value of the first entry whose Key equals key by ordinal string
                /// comparison; a null or empty array, or no matching key, gives null.
                /// </summary>
                public static string FindValue(StringKeyValue[] array, string key)
                {
                    if (array == null || array.Length == 0)
                    {
                        return null;
                    }
                    else
                    {
                        int index = Array.FindIndex(array, entry => entry.Key == key);
                        return index != -1 ? array[index].Value : null;
                    }
                }
            }

            public string Name;
            public float PixelSize;
            public int MaximumHeight;
            public StringKeyValue[] FontReplacements;
            public StringKeyValue[] MaterialTextureReplacements;

            public string GetReplacementFontPath(string fontName)
            {
                return StringKeyValue.FindValue(FontReplacements, fontName);
            }

            public string GetReplacementTexturePath(string materialName)
            {
                return StringKeyValue.FindValue(MaterialTextureReplacements, materialName);
            }
        }

        [Serializable]
        public class ManualHeightOverride
        {
            public int ScreenWidth = -1; // -1 - wildcard
            public int ScreenHeight;
            public int ManualHeight;

            /// <summary>
            /// Looks for an exact width-and-height match first and only then for a wildcard entry
            /// at the same height, so a specific size beats the wildcard. With entries (-1, 768)
            /// and (1024, 768), a 1024x768 screen gets index 1 and a 1366x768 screen gets index 0.
            /// Returns -1 when nothing matches or the array is null or empty.
            /// </summary>
            public static int FindOverrideIndex(ManualHeightOverride[] array, int screenWidth, int screenHeight)
            {
                if (array == null || array.Length == 0)
                {
                    return -1;
                }
                else
                {
                    int index = Array.FindIndex(array, entry => entry.ScreenHeight == screenHeight && entry.ScreenWidth == screenWidth);
                    if (index == -1)
                    {
                        index = Array.FindIndex(array, entry => entry.ScreenHeight == screenHeight && entry.ScreenWidth == -1);
                    }

                    return index;
                }
            }
        }

        /// <summary>
        /// Order matters: the manager walks this array front to back and takes the first tier whose
        /// MaximumHeight fits the screen height, falling back to the last one, so tiers belong in
        /// rising height order.
        /// </summary>
        public ResolutionData[] Resolutions;
        public string[] ReferenceFonts;
        public string[] ReferenceMaterials;

        public ManualHeightOverride[] ManualHeightOverrides;

        public int AuthoringWidth;
        public int AuthoringHeight;

        /// <summary>
        /// Reads the final element, so at least one tier must exist.
        /// </summary>
        public ResolutionData SourceAtlasResolution { get { return Resolutions[Resolutions.Length - 1]; } }
        public IEnumerable<ResolutionData> DependantAtlasResolutions
        {
            get
            {
                // Stops one short of the end, yielding every tier except the source tier; with a
                // single tier it yields nothing. As an iterator it runs lazily on each
                // enumeration.
                for (int i = 0; i < Resolutions.Length - 1; ++i)
                {
                    yield return Resolutions[i];
                }
            }
        }

        public void OnEnable()
        {
            // Clears hide flags so the asset is shown and saved normally in the editor.
            hideFlags = HideFlags.None;
            // A null Resolutions marks a freshly created asset; the two reference-name arrays are
            // initialised only in this same case.
            if (Resolutions == null)
            {
                Resolutions = new ResolutionData[] 
                { 
                    new ResolutionData()
                    {
                        Name = "HD",
                        PixelSize = 1f,
                        MaximumHeight = 1366
                    }
                };
                ReferenceFonts = new string[0];
                ReferenceMaterials = new string[0];
            }

            if (ManualHeightOverrides == null)
            {
                ManualHeightOverrides = new ManualHeightOverride[0];
            }

            // Zero means the authoring size was never set; the current screen's orientation then
            // picks portrait 640x960 or landscape 960x640.
            if (AuthoringWidth == 0)
            {
                if (Screen.height > Screen.width)
                {
                    AuthoringWidth = 640;
                    AuthoringHeight = 960;
                }
                else
                {
                    AuthoringWidth = 960;
                    AuthoringHeight = 640;
                }
            }
        }

        /// <summary>
        /// Returns null, after logging, when no asset named FileName exists under a Resources
        /// folder.
        /// </summary>
        public static MultiresolutionData Load()
        {
            var data = Resources.Load<MultiresolutionData>(FileName);
            if (data == null)
            {
                Debug.Log("Can't load 'MultiresolutionData' from resources.");
            }

            return data;
        }
    }

}
