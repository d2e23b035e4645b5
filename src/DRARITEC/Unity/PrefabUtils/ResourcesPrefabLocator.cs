/*
 * Maps a prefab name to a Resources path from an Inspector-set list and loads it. GetPrefab uses
 * the first listed path that contains the name as a substring, so "Tree" also matches
 * "Props/PineTree".
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


namespace DRARITEC.Unity.PrefabUtils {

    public class ResourcesPrefabLocator : MonoBehaviour {
        [SerializeField]
        protected List<string> _prefabPaths = new List<string>();

        public List<string> PrefabPaths
        {
            get
            {
                return _prefabPaths;
            }
        }

        public GameObject GetPrefab(string prefabName)
        {
            if (!_prefabPaths.Any(p => p.Contains(prefabName)))
            {
                Debug.LogError(string.Format("Couldn't find prefab with name \"{0}\"! Check ResourcesPrefabLocator config!", prefabName));
                return null;
            }

            // The Any check above guarantees a match, so prefabPath is not null here.
            string prefabPath = _prefabPaths.FirstOrDefault(p => p.Contains(prefabName));
            return Resources.Load<GameObject>(prefabPath);
        }
    }
}
