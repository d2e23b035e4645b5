/*
 * Wraps one pooled FX instance for FXContainer. Play finds the instance's PrefabFX and starts it.
 * Stop halts it, deactivates the object and pushes it back to the pool.
 */
using DRARITEC.Unity;
using DRARITEC.Unity.ObjectPool;
using UnityEngine;

namespace DRARITEC.Animation
{
    internal class PlayingFX
    {
        readonly PoolObject _poolObject;
        PrefabFX _prefabFx;

        public PlayingFX(PoolObject poolObject)
        {
            _poolObject = poolObject;
        }

        public PlayingFX Play()
        {
            if (_poolObject.Instance != null)
            {
                _prefabFx = _poolObject.Instance.GetComponent<PrefabFX>();
                _prefabFx.Play();
            }
            return this;
        }

        public void Stop()
        {
            // If Play found no instance, _prefabFx stays null and Stop does nothing, including the
            // push back to the pool.
            if (_prefabFx != null)
            {
                _prefabFx.Stop();
                _poolObject.Instance.SetActive(false);
                PoolManagerSingleton.Push(_poolObject);
            }
        }
    }
}
