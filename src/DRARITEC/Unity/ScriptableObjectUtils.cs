using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace DRARITEC.Unity
{
    public static class ScriptableObjectUtils
    {
        public static T LoadFromAsset<T>(string assetPath) where T : ScriptableObject
        {
#if UNITY_EDITOR
            return AssetDatabase.LoadAssetAtPath<T>(assetPath);
#else
            return null;
#endif
        }

        public static T LoadFromResource<T>(string resourcePath) where T : ScriptableObject
        {
            var asset = Resources.Load<T>(resourcePath);
            
            // prevent direct changes to this object
            if (asset != null)
                asset.hideFlags = HideFlags.HideInHierarchy | HideFlags.NotEditable | HideFlags.DontSaveInBuild | HideFlags.DontSaveInEditor | HideFlags.DontUnloadUnusedAsset;

            return asset;
        }
    }
}
