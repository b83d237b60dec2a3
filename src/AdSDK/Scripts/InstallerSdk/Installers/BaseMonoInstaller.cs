/*
 * Splits Zenject binding into four abstract steps that subclasses fill in, and runs them in a
 * fixed order. It also offers helpers that register a window prefab behind a factory, which
 * produces one shared instance for every consumer.
 */
using System.Diagnostics.CodeAnalysis;
using Acme.Gui;
using UnityEngine;
using Zenject;

namespace Installers
{
    [SuppressMessage("ReSharper", "UnusedMemberInSuper.Global")]
    public abstract class BaseMonoInstaller : MonoInstaller
    {
        protected abstract void InstallSignals();
        protected abstract void InstallWindows();
        protected abstract void InstallManagers();
        protected abstract void InstallOthers();

        public override void InstallBindings()
        {
            InstallManagers();
            InstallWindows();
            InstallSignals();
            InstallOthers();
        }

        protected void BindInterfaceWindow<T>(T prefab) where T : Object
        {
            // The prefab's GameObject is switched off before it is registered when the prefab is a
            // MonoBehaviour; any other Object kind is bound unchanged.
            if (prefab is MonoBehaviour behaviour) behaviour.gameObject.SetActive(false);

            // The raw prefab is visible only to the factory. Without this condition, the factory's
            // own request for T would match the factory binding below it.
            Container.Bind<T>().FromMethod(x => prefab).WhenInjectedInto<UiInterfaceFactory<T>>();
            Container.Bind<T>().FromFactory<UiInterfaceFactory<T>>().AsSingle();
        }

        protected void BindControllWindow<T>(T prefab) where T : Object
        {
            if (prefab is MonoBehaviour behaviour) behaviour.gameObject.SetActive(false);

            Container.Bind<T>().FromMethod(x => prefab).WhenInjectedInto<UiControllerFactory<T>>();
            Container.Bind<T>().FromFactory<UiControllerFactory<T>>().AsSingle();
        }
    }
}
