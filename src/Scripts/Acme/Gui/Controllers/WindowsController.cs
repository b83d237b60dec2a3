/*
 * Each Window call makes a new OpenSignal over the same container, so the window is only resolved
 * when Fire runs; the two-type form is for windows that take an argument before opening.
 */
using Acme.Gui.Signals;
using UnityEngine;
using Zenject;

namespace Acme.Gui.Controllers
{
    public class WindowsController
    {
        private readonly DiContainer _container;

        public WindowsController(DiContainer container)
        {
            _container = container;
        }

        public OpenSignal<TWindow> Window<TWindow>() where TWindow : Component
        {
            return new OpenSignal<TWindow>(_container);
        }

        public OpenSignal<TWindow, TArg> Window<TWindow, TArg>() where TWindow : Component, IWindowArgument<TArg>
        {
            return new OpenSignal<TWindow, TArg>(_container);
        }
    }
}
