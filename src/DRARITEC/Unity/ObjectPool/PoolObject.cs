using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
    /// <summary>
    /// An instance handed out by a pool, with the original it was made from.
    /// </summary>
    public class PoolObject
    {
        public PoolObject(GameObject original, GameObject instance)
        {
            Original = original;
            Instance = instance;
        }

        public GameObject Original { get; private set; }

        public GameObject Instance { get; private set; }
    }
}
