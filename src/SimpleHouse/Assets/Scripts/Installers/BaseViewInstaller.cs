/*
 * Gives ScriptableObject installers the same window-binding helpers as the MonoBehaviour installer
 * base: each prefab is switched off and served through a factory as one shared instance.
 */
using Acme.Gui;
using UnityEngine;
using Zenject;

namespace Installers
{
    public class BaseViewInstaller : ScriptableObjectInstaller<BaseViewInstaller>
    {
        protected void BindControllWindow<T>(T prefab) where T : Object
        {
            if (prefab is MonoBehaviour behaviour) behaviour.gameObject.SetActive(false);

            // The condition keeps the raw prefab for the factory alone, so other requests for T
            // get the factory-made instance.
            Container.Bind<T>().FromMethod(x => prefab).WhenInjectedInto<UiControllerFactory<T>>();
            Container.Bind<T>().FromFactory<UiControllerFactory<T>>().AsSingle();
        }
        
        protected void BindInterfaceWindow<T>(T prefab) where T : Object
        {
            if (prefab is MonoBehaviour behaviour) behaviour.gameObject.SetActive(false);

            Container.Bind<T>().FromMethod(x => prefab).WhenInjectedInto<UiInterfaceFactory<T>>();
            Container.Bind<T>().FromFactory<UiInterfaceFactory<T>>().AsSingle();
        }
    }
}
