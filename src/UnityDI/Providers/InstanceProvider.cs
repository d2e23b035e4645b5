/*
 * Always returns the instance given at construction and ignores the container, so that object is
 * never built up here.
 */
namespace UnityDI.Providers
{
    public class InstanceProvider<T> : IObjectProvider<T>
        where T : class
    {
        private readonly T _instance;

        public InstanceProvider(T instance)
        {
            _instance = instance;
        }

        public T GetObject(Container container)
        {
            return _instance;
        }
    }
}
