/*
 * Creates a new T on every request with its parameterless constructor and lets the container
 * inject dependencies before returning it.
 */
namespace UnityDI.Providers
{
    public class ActivatorObjectProvider<T> : IObjectProvider<T>
        where T : class, new()
    {
        public T GetObject(Container container)
        {
            var obj = new T();
            container.BuildUp(obj);
            return obj;
        }
    }
}
