/*
 * Forwards Pop and Push to a single PoolManager held as IPoolManager, so all callers share its
 * stacks and heap; clearing and preloading are not reachable through this class.
 */
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
    /// <summary>
    /// One PoolManager shared by the whole game.
    /// </summary>
    public static class PoolManagerSingleton
    {
        private static readonly IPoolManager _poolManager = new PoolManager();

        public static PoolObject Pop(GameObject original, Vector3 localPosition, Transform parent = null, bool activate = true)
        {
            return _poolManager.Pop(original, localPosition, parent, activate);
        }

        public static void Push(PoolObject poolObject, bool moveToHeap = true, bool moveToScrapyardLocation = false)
        {
            _poolManager.Push(poolObject, moveToHeap, moveToScrapyardLocation);
        }
    }
}
