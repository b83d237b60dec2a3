using UnityEngine;
using Zenject;

namespace Acme.Gui
{
    /// <summary>
    /// Makes the window from its prefab under the HUD and injects it.
    /// </summary>
    public class UiControllerFactory<T> : IFactory<T> where T : Object
    {
        [Inject] private T _prefab;
        [Inject] private DiContainer _container;

        public T Create()
        {
            var window = Object.Instantiate(_prefab, Parent());
            _container.Inject(window);
            return window;
        }

        protected virtual Transform Parent()
        {
            return Object.FindObjectOfType<UIHudController>().transform;
        }
    }
}
