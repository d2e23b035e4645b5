/*
 * Lets prefab instances be reused instead of being instantiated and destroyed each time. A
 * PoolObject is either handed out, recorded in _popped under its instance, or idle on the stack of
 * its original. Pop moves it from the stack to _popped, Push moves it back, and preloading fills
 * the stacks through the same Push. An original counts as registered once any of these has made
 * its stack.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
    /// <summary>
    /// Keeps one stack of inactive instances per original. Pop reuses one or instantiates; Push
    /// deactivates the instance and stacks it, under the heap object when moveToHeap. Instances
    /// destroyed meanwhile (with their scene) are skipped.
    /// </summary>
    public class PoolManager : IPoolManager
    {
        /// <summary>
        /// Far-off world position where pushed instances are parked when moveToScrapyardLocation is
        /// set.
        /// </summary>
        private static readonly Vector3 ScrapyardLocation = new Vector3(-10000f, -10000f, -10000f);

        /// <summary>
        /// An entry is made on first use of an original and is removed only by Clear.
        /// </summary>
        private readonly Dictionary<GameObject, Stack<PoolObject>> _stacks = new Dictionary<GameObject, Stack<PoolObject>>();
        /// <summary>
        /// Handed-out instances keyed by their GameObject, so Push(GameObject) can find the
        /// PoolObject and tell pooled objects from foreign ones.
        /// </summary>
        private readonly Dictionary<GameObject, PoolObject> _popped = new Dictionary<GameObject, PoolObject>();
        private GameObject _heap;

        /// <summary>
        /// Made on demand; Unity's null check also recreates it after the old heap was destroyed,
        /// for example by a scene load without DontDestroyOnLoad.
        /// </summary>
        private Transform Heap
        {
            get
            {
                if (_heap == null)
                {
                    _heap = new GameObject("PoolHeap");
                }
                return _heap.transform;
            }
        }

        public PoolObject Pop(GameObject original, Vector3 localPosition, Transform parent = null, bool activate = true)
        {
            var poolObject = Take(original) ?? new PoolObject(original, Object.Instantiate(original));
            // worldPositionStays false keeps the instance's local transform, so the localPosition
            // below is relative to parent; a null parent puts it at the scene root.
            poolObject.Instance.transform.SetParent(parent, false);
            poolObject.Instance.transform.localPosition = localPosition;
            poolObject.Instance.SetActive(activate);
            _popped[poolObject.Instance] = poolObject;
            return poolObject;
        }

        public PoolObject Pop(GameObject original)
        {
            return Pop(original, original.transform.localPosition);
        }

        public PoolObject Pop(GameObject original, bool activate)
        {
            return Pop(original, original.transform.localPosition, null, activate);
        }

        /// <summary>
        /// An object that did not come from this pool is destroyed.
        /// </summary>
        public void Push(GameObject gameObject, bool moveToHeap = true, bool moveToScrapyardLocation = false)
        {
            if (_popped.TryGetValue(gameObject, out var poolObject))
            {
                Push(poolObject, moveToHeap, moveToScrapyardLocation);
            }
            else
            {
                Debug.LogWarning("Object \"" + gameObject.name + "\" is not from the pool; destroying it");
                Object.Destroy(gameObject);
            }
        }

        public void Push(PoolObject poolObject, bool moveToHeap = true, bool moveToScrapyardLocation = false)
        {
            _popped.Remove(poolObject.Instance);
            poolObject.Instance.SetActive(false);
            if (moveToHeap)
            {
                poolObject.Instance.transform.SetParent(Heap, false);
            }
            // This comes after the reparenting on purpose: SetParent with worldPositionStays false
            // keeps the local offset, so only a world position set afterwards stays at the
            // scrapyard.
            if (moveToScrapyardLocation)
            {
                poolObject.Instance.transform.position = ScrapyardLocation;
            }
            // The original's stack is made here if it is missing, so preloading alone registers an
            // original.
            GetStack(poolObject.Original).Push(poolObject);
        }

        public void Clear(bool destroyObjectsInHeap = false)
        {
            // Only idle instances are destroyed; handed-out ones stay in the scene but are
            // forgotten, so a later Push(GameObject) of one destroys it, while Push(PoolObject)
            // stacks it again.
            if (destroyObjectsInHeap)
            {
                foreach (var stack in _stacks.Values)
                {
                    foreach (var poolObject in stack)
                    {
                        Object.Destroy(poolObject.Instance);
                    }
                }
            }
            _stacks.Clear();
            _popped.Clear();
        }

        public bool IsObjectRegistered(GameObject original)
        {
            return _stacks.ContainsKey(original);
        }

        public void PreloadStacks(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true,
            bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false)
        {
            foreach (var data in preloadData)
            {
                for (var i = 0; i < data.Count; i++)
                {
                    Preload(data.Original, moveToHeap, addDontDestroyOnLoad, moveToScrapyardLocation);
                }
            }
        }

        /// <summary>
        /// Makes one instance per frame.
        /// </summary>
        public IEnumerator PreloadStacksAsync(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true,
            bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false)
        {
            foreach (var data in preloadData)
            {
                for (var i = 0; i < data.Count; i++)
                {
                    Preload(data.Original, moveToHeap, addDontDestroyOnLoad, moveToScrapyardLocation);
                    yield return null;
                }
            }
        }

        /// <summary>
        /// The new instance is pushed at once, so it is deactivated and stacked like a returned
        /// one.
        /// </summary>
        private void Preload(GameObject original, bool moveToHeap, bool addDontDestroyOnLoad, bool moveToScrapyardLocation)
        {
            var poolObject = new PoolObject(original, Object.Instantiate(original));
            Push(poolObject, moveToHeap, moveToScrapyardLocation);
            if (addDontDestroyOnLoad)
            {
                // DontDestroyOnLoad applies to the heap when instances live under it, otherwise to
                // the instance itself, which Instantiate left at the scene root.
                Object.DontDestroyOnLoad(moveToHeap ? Heap.gameObject : poolObject.Instance);
            }
        }

        private Stack<PoolObject> GetStack(GameObject original)
        {
            if (!_stacks.TryGetValue(original, out var stack))
            {
                stack = new Stack<PoolObject>();
                _stacks.Add(original, stack);
            }
            return stack;
        }

        private PoolObject Take(GameObject original)
        {
            var stack = GetStack(original);
            // Destroyed instances popped here are dropped for good; the result is null once the
            // stack runs out, so Pop instantiates.
            while (stack.Count > 0)
            {
                var poolObject = stack.Pop();
                if (poolObject.Instance != null)
                {
                    return poolObject;
                }
            }
            return null;
        }
    }
}
