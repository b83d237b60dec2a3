using UnityEngine;
using Zenject;

namespace Acme.Gui.Signals
{
    /// <summary>
    /// Opens the window bound in the container (made once from its prefab) by making it active.
    /// </summary>
    public class OpenSignal<TWindow> where TWindow : Component
    {
        protected readonly DiContainer Container;

        public OpenSignal(DiContainer container)
        {
            Container = container;
        }

        public void Fire()
        {
            Container.Resolve<TWindow>().gameObject.SetActive(true);
        }
    }

    public class OpenSignal<TWindow, TArg> : OpenSignal<TWindow> where TWindow : Component, IWindowArgument<TArg>
    {
        public OpenSignal(DiContainer container) : base(container)
        {
        }

        public void Fire(TArg arg)
        {
            Container.Resolve<TWindow>().SetArgument(arg);
            Fire();
        }
    }

    /// <summary>
    /// A window that is opened with an argument.
    /// </summary>
    public interface IWindowArgument<TArg>
    {
        void SetArgument(TArg arg);
    }
}
