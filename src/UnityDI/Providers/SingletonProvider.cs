/*
 * Creates T on the first request and builds it up once, then returns that same object for every
 * later request to this provider.
 */
namespace UnityDI.Providers
{
    public class SingletonProvider<T> : IObjectProvider<T>
        where T : class, new()
    {
        private T _instance;

        public T GetObject(Container container)
        {
            if (_instance == null)
            {
                _instance = new T();
                container.BuildUp(_instance);
            }

            return _instance;
        }
    }
}
