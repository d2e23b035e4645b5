using UnityEngine;

namespace DRARITEC.Unity.Extensions
{
    public static class GameObjectExtensions
    {
        private const string CloneSuffix = "(Clone)";

        /// <summary>
        /// Direct children only, inactive ones included; null when none has the name.
        /// </summary>
        public static GameObject FindChild(this GameObject gameObject, string name)
        {
            foreach (Transform child in gameObject.transform)
            {
                if (child.name == name)
                {
                    return child.gameObject;
                }
            }

            return null;
        }

        /// <summary>
        /// Depth first through all descendants, inactive ones included; the first match wins.
        /// </summary>
        public static GameObject FindChildRecoursively(this GameObject gameObject, string name)
        {
            foreach (Transform child in gameObject.transform)
            {
                var found = child.name == name ? child.gameObject : child.gameObject.FindChildRecoursively(name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// The object's name without the "(Clone)" suffix Instantiate adds, e.g. "Hero(Clone)" gives "Hero".
        /// </summary>
        public static string GetPrefabName(this GameObject gameObject)
        {
            var name = gameObject.name;
            return name.EndsWith(CloneSuffix) ? name.Substring(0, name.Length - CloneSuffix.Length) : name;
        }
    }
}
