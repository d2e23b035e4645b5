/*
 * Declares Preload as an IEnumerator, so preloading can be stepped across iterations, for example
 * as a Unity coroutine.
 */
using System.Collections;

namespace DRARITEC.Unity.ObjectPool
{
    public interface IAsyncPoolPreloader
    {
        IEnumerator Preload();
    }
}
