using UnityEngine;

namespace UnityDI.Providers
{
    public class SceneObjectProvider<T> : IObjectProvider<T>
        where T : class
    {
        private readonly string _gameObjectName;

        public SceneObjectProvider(string gameObjectName)
        {
            _gameObjectName = gameObjectName;
        }

        /// <summary>
        /// Finds the active object on every call; null when the scene has none. No BuildUp runs
        /// here, since a SceneObject builds itself up in Awake.
        /// </summary>
        public T GetObject(Container container)
        {
            var gameObject = GameObject.Find(_gameObjectName);
            return gameObject == null ? null : gameObject.GetComponent<T>();
        }
    }
}
