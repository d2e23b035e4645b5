/*
 * Declares a blocking Preload step, the synchronous counterpart of IAsyncPoolPreloader.
 */
namespace DRARITEC.Unity.ObjectPool
{
    public interface IPoolPreloader
    {
        void Preload();
    }
}
