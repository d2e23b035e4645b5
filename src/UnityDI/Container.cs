using System;
using System.Collections.Generic;
using System.Reflection;
using UnityDI.Providers;

namespace UnityDI
{
    /// <summary>
    /// Maps a type and an optional name to a provider. Resolving an unregistered pair throws.
    /// </summary>
    public class Container
    {
        private readonly Dictionary<KeyValuePair<Type, string>, IProviderWrapper> _providers =
            new Dictionary<KeyValuePair<Type, string>, IProviderWrapper>();

        public void RegisterSingleton<TI, T>()
            where TI : class where T : class, TI, new()
        {
            Register(typeof(TI), null, new ProviderWrapper<T>(new SingletonProvider<T>()));
        }

        public void RegisterSingleton<T>()
            where T : class, new()
        {
            RegisterSingleton<T, T>();
        }

        public void RegisterType<TI, T>(string name = null)
            where TI : class where T : class, TI, new()
        {
            Register(typeof(TI), name, new ProviderWrapper<T>(new ActivatorObjectProvider<T>()));
        }

        /// <summary>
        /// The object is looked up by name on every Resolve, so each loaded scene gives its own.
        /// </summary>
        public void RegisterSceneObject<T>(string gameObjectName)
            where T : class
        {
            Register(typeof(T), null, new ProviderWrapper<T>(new SceneObjectProvider<T>(gameObjectName)));
        }

        public T Resolve<T>()
            where T : class
        {
            return (T)Resolve(typeof(T), null);
        }

        /// <summary>
        /// Sets every public property marked [Dependency] from the provider registered for its type
        /// and the attribute's name, then calls OnInjected on an IDependent.
        /// </summary>
        public void BuildUp(object obj)
        {
            foreach (var property in obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                var dependency = (DependencyAttribute)Attribute.GetCustomAttribute(property, typeof(DependencyAttribute));
                if (dependency != null)
                {
                    property.SetValue(obj, Resolve(property.PropertyType, dependency.Name));
                }
            }

            var dependent = obj as IDependent;
            dependent?.OnInjected();
        }

        /// <summary>
        /// A later registration of the same type and name replaces the earlier one.
        /// </summary>
        private void Register(Type type, string name, IProviderWrapper provider)
        {
            _providers[new KeyValuePair<Type, string>(type, name)] = provider;
        }

        private object Resolve(Type type, string name)
        {
            if (!_providers.TryGetValue(new KeyValuePair<Type, string>(type, name), out var provider))
            {
                throw new InvalidOperationException("Type " + type + (name == null ? "" : " named \"" + name + "\"") + " is not registered");
            }

            return provider.GetObject(this);
        }
    }
}
