/*
 * Declares the object pool contract. Pop hands out a PoolObject for an original GameObject,
 * optionally positioned, parented and activated, and Push takes an instance back by GameObject or
 * PoolObject, with flags for heap and scrapyard placement. Clear empties the pool and can
 * optionally destroy objects in the heap. Preloading fills stacks from PoolPreloadData, either in
 * one blocking call or stepwise through an IEnumerator.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
    public interface IPoolManager
    {
        PoolObject Pop(
            GameObject original,
            Vector3 localPosition,
            Transform parent = null,
            bool activate = true);
       
        PoolObject Pop(GameObject original);
        
        PoolObject Pop(GameObject original, bool activate);
        
        void Push(
            GameObject gameObject,
            bool moveToHeap = true,
            bool moveToScrapyardLocation = false);

        void Push(
            PoolObject poolObject,
            bool moveToHeap = true,
            bool moveToScrapyardLocation = false);

        void Clear(bool destroyObjectsInHeap = false);

        bool IsObjectRegistered(GameObject original);

        void PreloadStacks(
            IEnumerable<PoolPreloadData> preloadData,
            bool moveToHeap = true,
            bool addDontDestroyOnLoad = false,
            bool moveToScrapyardLocation = false);

        IEnumerator PreloadStacksAsync(
            IEnumerable<PoolPreloadData> preloadData,
            bool moveToHeap = true,
            bool addDontDestroyOnLoad = false,
            bool moveToScrapyardLocation = false);
    }
}
