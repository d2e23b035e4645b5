/*
 * Adapts a typed IObjectProvider<T> to the non-generic IProviderWrapper, passing the container
 * through and returning the result as object.
 */
using UnityDI.Providers;

namespace UnityDI
{
    internal class ProviderWrapper<T> : IProviderWrapper
        where T : class
    {
        private readonly IObjectProvider<T> _provider;

        public ProviderWrapper(IObjectProvider<T> provider)
        {
            _provider = provider;
        }

        public object GetObject(Container container)
        {
            return _provider.GetObject(container);
        }
    }
}
