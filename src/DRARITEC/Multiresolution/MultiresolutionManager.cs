/*
 * Picks a resolution tier from MultiresolutionData for the current screen and applies it to the
 * loaded NGUI objects. After Init hands over the data, SetupCurrentResolution chooses the tier by
 * screen height. When the tier changes it swaps atlases, font replacements and material textures,
 * and then it sets every active UIRoot to constrained scaling with a height taken from the manual
 * height overrides. UpdateObject applies only the scaling step to one newly created object. The
 * data reference and the current tier are the shared state, and the methods that read overrides
 * expect Init to have run with data holding at least one override.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DRARITEC.Multiresolution
{
    using DRARITEC.Generic;

    using UnityEngine;

    public class MultiresolutionManager : IMultiresolutionManager
    {
        private const string EditorResolutionNameKey = "MultiresolutionEditorResolutionName";

        /// <summary>
        /// Cache for FixedHeight; a value of zero or less counts as not yet computed.
        /// </summary>
        private int _fixedHeight;

        private MultiresolutionData _data;
        private MultiresolutionData.ResolutionData _currentResolution;

        public int FixedHeight
        {
            get
            {
                // UpdateScalingParams also refreshes the cache each time it runs, so this getter
                // computes the height only before the first scaling pass.
                if (_fixedHeight > 0)
                {
                    return _fixedHeight;
                }
                else
                {
                    return (_fixedHeight = GetFixedHeight());
                }
            }
        }

        /// <summary>
        /// Gives an empty sequence when there is no data, whereas AvailableResolutionData below
        /// gives null in that case.
        /// </summary>
        public IEnumerable<string> AvailableResolutions
        {
            get
            {
                if (_data != null && _data.Resolutions != null)
                {
                    return _data.Resolutions.Select(entry => entry.Name);
                }
                else
                {
                    return new string[0];
                }
            }
        }

        public IEnumerable<MultiresolutionData.ResolutionData> AvailableResolutionData
        {
            get
            {
                if (_data != null && _data.Resolutions != null)
                {
                    return _data.Resolutions;
                }
                else
                {
                    return null;
                }
            }
        }

        public string CurrentResolution
        {
            get
            {
                return _currentResolution != null ? _currentResolution.Name : null;
            }
        }

        public MultiresolutionData.ResolutionData CurrentResolutionData
        {
            get
            {
                return _currentResolution;
            }
        }

        /// <summary>
        /// Index into ManualHeightOverrides for the current screen size, or -1 when no entry
        /// matches or no data is set.
        /// </summary>
        public int CurrentManualHeightOverideIndex
        {
            get
            {
                if (_data != null && _data.Resolutions != null)
                {
                    var size = GetScreenSize();
                    return MultiresolutionData.ManualHeightOverride.FindOverrideIndex(_data.ManualHeightOverrides, size.First, size.Second);
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Clears the current tier so the next SetupCurrentResolution treats whichever tier it
        /// picks as a change and reloads assets.
        /// </summary>
        public void Init(MultiresolutionData data)
        {
            _data = data;
            _currentResolution = null;
        }

        /// <summary>
        /// Returns false without changing anything when there is no data, or when the chosen name
        /// matches no tier; an empty Resolutions array, for example, yields a null name. Asset
        /// swapping runs only when the tier differs from the current one or force is set, but the
        /// scaling of all roots is reapplied on every successful call.
        /// </summary>
        public bool SetupCurrentResolution(bool force = false)
        {   
            if (_data != null && _data.Resolutions != null)
            {
                string resolutionName = DetermineBestResolution();
                // Looks the tier up again by name, so if two tiers share a name the first one
                // wins.
                var resolution = System.Array.Find(_data.Resolutions, entry => entry.Name == resolutionName);
                if (resolution != null)
                {
                    if (resolution != _currentResolution || force)
                    {
                        _currentResolution = resolution;

                        UpdateLoadedObjects();
                    }
                }
                else
                {
                    Debug.LogWarning("Can't switch resolution to \"" + resolutionName + "\". Unknown resolution.");
                    return false;
                }

                UpdateAllScalingParams();
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rescales only the first UIRoot found on go or its children; the current tier itself does
        /// not change here.
        /// </summary>
        public void UpdateObject(GameObject go)
        {
            if (_currentResolution != null)
            {
                UIRoot root = go.GetComponentInChildren<UIRoot>();
                if (root != null)
                {
                    UpdateScalingParams(root);
                }
            }
            else
            {
                Debug.LogError("Current resolution has not been set!");
            }
        }

        /// <summary>
        /// First holds the screen width and Second the height, in pixels.
        /// </summary>
        public static DraritecTuple<int, int> GetScreenSize()
        {
            return DraritecTuple.New(Screen.width, Screen.height);
        }

        /// <summary>
        /// Walks the tiers in array order, keeping the last name seen and breaking at the first
        /// tier tall enough. With tiers SD (640) and HD (1366), a 1080-pixel-high screen skips SD
        /// and stops at HD. A 2000-pixel screen finds no tier tall enough and ends on HD as the
        /// last one. With no tiers the result is null.
        /// </summary>
        private string DetermineBestResolution()
        {
            var screenSize = GetScreenSize();

            string ret = null;
            // Find best resolution data
            if (_data != null && _data.Resolutions != null)
            {
                foreach (var currentResolution in _data.Resolutions)
                {
                    ret = currentResolution.Name;
                    if (screenSize.Second <= currentResolution.MaximumHeight)
                    {
                        break;
                    }
                }
            }

            return ret;
        }

        private void UpdateLoadedObjects()
        {
            if (_currentResolution != null)
            {
                SwitchAtlases();
                SwitchFonts();
                SwitchMaterials();
            }
        }

        /// <summary>
        /// Prefers the override matching the current screen and otherwise falls back to the first
        /// override entry, so ManualHeightOverrides needs at least one entry before this runs.
        /// </summary>
        private int GetFixedHeight()
        {
            var size = GetScreenSize();
            int width = size.First;
            int height = size.Second;
            int index = MultiresolutionData.ManualHeightOverride.FindOverrideIndex(_data.ManualHeightOverrides, width, height);
            if (index != -1)
            {
                return _data.ManualHeightOverrides[index].ManualHeight;
            }
            else
            {
                return _data.ManualHeightOverrides[0].ManualHeight;
            }
        }

        private void SwitchAtlases()
        {
            // FindObjectsOfTypeAll also returns loaded assets and inactive objects, so atlases
            // outside the scene are switched too; each atlas performs the switch itself.
            var uiAtlases = Resources.FindObjectsOfTypeAll(typeof(UIAtlas)) as UIAtlas[];
            foreach (var atlas in uiAtlases)
            {
                atlas.ForceUpdateMultiresolution();
            }
        }

        private void SwitchFonts()
        {
            var uiFonts = Resources.FindObjectsOfTypeAll(typeof(UIFont)) as UIFont[];
            // Only fonts that are named in ReferenceFonts and currently loaded are touched; names
            // with no loaded font are skipped.
            foreach (var referenceFontName in _data.ReferenceFonts)
            {
                var targetFont = System.Array.Find(uiFonts, entry => entry.name == referenceFontName);
                if (targetFont == null)
                {
                    continue;
                }

                string replacementFontLocation = _currentResolution.GetReplacementFontPath(referenceFontName);
                // The mapping holds a Resources path, and only its last segment is compared with
                // the name of the replacement already in place, so a font already pointing at this
                // tier's replacement is not reloaded.
                string replacementFontName = Path.GetFileName(replacementFontLocation);
                if (targetFont.replacement != null && targetFont.replacement.name == replacementFontName)
                {
                    continue;
                }

                // Replacement fonts are loaded as prefabs and their UIFont component is taken; the
                // reference font keeps its identity and only its replacement link changes.
                GameObject res = Resources.Load(replacementFontLocation, typeof(GameObject)) as GameObject;
                UIFont replacementFont = res != null ? res.GetComponent<UIFont>() : null;
                if (replacementFont != null)
                {
                    targetFont.replacement = replacementFont;
                }
                else
                {
                    Debug.LogError(string.Format("Can't load replacement font for \"{0}\": {1}", referenceFontName, replacementFontLocation));
                }
            }
        }

        private void SwitchMaterials()
        {
            var materials = Resources.FindObjectsOfTypeAll(typeof(Material)) as Material[];
            foreach (var referenceMaterialName in _data.ReferenceMaterials)
            {
                // Materials copied at runtime carry the " (Instance)" suffix, so both the shared
                // asset and its instances are matched; the replacement path is still looked up by
                // the base name.
                var referenceMaterialInstanceName = referenceMaterialName + " (Instance)";
                var targetMaterials = System.Array.FindAll(materials, entry => entry.name == referenceMaterialName || entry.name == referenceMaterialInstanceName);
                foreach (var targetMaterial in targetMaterials)
                {
                    string replacementTextureLocation = _currentResolution.GetReplacementTexturePath(referenceMaterialName);
                    string replacementTextureName = Path.GetFileName(replacementTextureLocation);
                    // Skips materials whose main texture already has this tier's file name,
                    // avoiding a second load.
                    if (targetMaterial.mainTexture != null && targetMaterial.mainTexture.name == replacementTextureName)
                    {
                        continue;
                    }

                    Texture replacementTexture = Resources.Load(replacementTextureLocation, typeof(Texture)) as Texture;
                    if (replacementTexture != null)
                    {
                        targetMaterial.mainTexture = replacementTexture;
                    }
                    else
                    {
                        Debug.LogError(string.Format("Can't load replacement texture for material \"{0}\": {1}", referenceMaterialName, replacementTextureLocation));
                    }
                }
            }
        }

        private void UpdateAllScalingParams()
        {
            // FindObjectsOfType returns only active objects, so inactive roots keep their old
            // settings until UpdateObject or a later pass reaches them.
            UpdateScalingParams(Object.FindObjectsOfType(typeof(UIRoot)) as UIRoot[]);
        }

        private void UpdateScalingParams(params UIRoot[] roots)
        {
            // Recomputes the height for the current screen before applying it, which also
            // refreshes the FixedHeight cache.
            _fixedHeight = GetFixedHeight();

            foreach (UIRoot root in roots)
            {
                // Every root gets the same scaling style and the same height, so all UI trees
                // scale alike.
                root.scalingStyle = UIRoot.Scaling.Constrained;
                root.manualHeight = _fixedHeight;
            }
        }

        private void MakeAllPixelPerfect()
        {
            // Applies NGUITools.MakePixelPerfect to the transform of each active UIRoot.
            foreach (UIRoot root in Object.FindObjectsOfType(typeof(UIRoot)) as UIRoot[])
            {
                NGUITools.MakePixelPerfect(root.transform);
            }
        }
    }

    public class MultiresolutionManagerSingleton : MultiresolutionManager
    {
        /// <summary>
        /// Created on the first Instance access and shared afterwards; it still needs Init before
        /// use.
        /// </summary>
        static MultiresolutionManagerSingleton _instance;

        public static MultiresolutionManagerSingleton Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MultiresolutionManagerSingleton();
                }

                return _instance;
            }
        }
    }
}
