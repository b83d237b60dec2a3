/*
 * Keeps a splash overlay alive across scene loads. It sits in the HUD while shown and goes back
 * under the Zenject ProjectContext when hidden. Show and Hide toggle the object and the _show
 * flag, and regaining focus while shown calls Hide.
 */
using Acme.Gui;
using UnityEngine;
using Zenject;

namespace DefaultNamespace
{
    public class AdvertiseSplash : MonoBehaviour
    {
        private bool _show;

        void Start()
        {
            DontDestroyOnLoad(this);
        }

        public void Show()
        {
            SetParent();
            gameObject.SetActive(true);
            _show = true;
            Debug.Log("************* SHOW SPLASH ***************");
        }

        private void SetParent()
        {
            var parent = transform;

            // Prefers the HUD controller; without one it falls back to the first Canvas found.
            var hud = FindObjectOfType<UIHudController>();
            if (hud == null)
            {
                var canvas = FindObjectOfType<Canvas>();
                if (canvas != null)
                {
                    parent = canvas.transform;
                }
            }
            else
            {
                parent = hud.transform;
            }

            transform.parent = parent;
            // As the last sibling the overlay draws above the other children, and resetting scale
            // and position centres it at unit scale in its new parent.
            transform.SetAsLastSibling();
            transform.localScale = new Vector3(1f, 1f, 1f);
            transform.localPosition = Vector3.zero;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            _show = false;
            var context = FindObjectOfType<ProjectContext>();
            if (context != null)
            {
                transform.parent = context.transform;
            }
            Debug.Log("************* HIDE SPLASH ***************");
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            if (hasFocus && _show)
            {
                Hide();
            }
        }
    }
}
