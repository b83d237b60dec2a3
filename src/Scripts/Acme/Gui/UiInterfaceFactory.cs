using UnityEngine;

namespace Acme.Gui
{
    /// <summary>
    /// Makes the window from its prefab under the HUD's interface and injects it.
    /// </summary>
    public class UiInterfaceFactory<T> : UiControllerFactory<T> where T : Object
    {
        protected override Transform Parent()
        {
            return Object.FindObjectOfType<UIHudInterface>().transform;
        }
    }
}
