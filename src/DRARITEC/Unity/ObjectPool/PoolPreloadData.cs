using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
    /// <summary>
    /// How many instances of Original to make ahead of use.
    /// </summary>
    [System.Serializable]
    public class PoolPreloadData
    {
        public GameObject Original;
        public int Count;
    }
}
