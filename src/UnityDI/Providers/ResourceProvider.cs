/*
 * Loads an asset from Resources on the first request, instantiates one copy, builds it up through
 * the container and returns that same copy on later requests.
 */
using UnityEngine;

namespace UnityDI.Providers
{
    public class ResourceProvider<TBase, TDerived> : IObjectProvider<TBase>
        where TBase : class where TDerived : Object, TBase
    {
        private readonly string _path;

        private bool _inited;
        private TDerived _asset;
        private TDerived _instance;

        public ResourceProvider(string path)
        {
            _path = path;
        }

        public TBase GetObject(Container container)
        {
            if (!_inited)
            {
                _asset = Resources.Load<TDerived>(_path);

                // Marked as inited before the null check, so a missing resource is logged once and
                // every later call returns null without retrying.
                _inited = true;
                if (_asset != null)
                {
                    // The instantiated copy is returned, not the loaded asset itself.
                    _instance = Object.Instantiate(_asset);
                    container.BuildUp(_instance);
                }
                else
                {
                    Debug.LogError("Can't load resource '" + _path + "'");
                }
            }

            return _instance;
        }
    }
}
