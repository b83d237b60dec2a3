/*
 * Turns a component's whole game object on or off, so its other components and children go with
 * it.
 */
using UnityEngine;

namespace Acme.Helpers
{
    public static class ComponentExtensions
    {
        public static void Activate(this Component component)
        {
            component.gameObject.SetActive(true);
        }

        public static void Deactivate(this Component component)
        {
            component.gameObject.SetActive(false);
        }
    }
}
