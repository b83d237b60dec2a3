/*
 * Shows a cross-promotion window with one app picture, picked by index, plus close and OK buttons.
 * A caller sets the picture with SetImage, attaches callbacks with Listen and detaches them with
 * Unlisten. Either button is skipped when it is not assigned.
 */
using Acme.Gui;
using Acme.Gui.Abstractions;
using Survival.Widgets.UI.Button;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Plugins.Extensions.CrossPromoModule.CrossPromoWindow
{
    public class CrossPromoWindowView : AbstractWindowPrefab
    {
        [SerializeField]
        private Image _image;

        [SerializeField]
        private UISimpleButton _close;

        [SerializeField]
        private UISimpleButton _ok;

        void Start()
        {
            // At Start the window moves under the transform of the UIHudInterface found in the
            // scene, so it renders inside that HUD.
            transform.parent = FindObjectOfType<UIHudInterface>().transform;
        }

        public void SetImage(int randomApp)
        {
            D.Plain("[CrossPromoObject] App random index selected=" + randomApp).Green.Log();
            _image.sprite = CrossPromoManager.Instance.GetPicture(randomApp);

        }

        public void Listen(Action onClose, Action onOk)
        {
            if (_close != null)
            {
                _close.Listen(onClose);
                // The close callback goes to the button and also to the base window's ListenClose,
                // so it is reached both ways.
                ListenClose(onClose);
            }

            if (_ok != null)
            {
                _ok.Listen(onOk);
            }
        }

        public override void Unlisten()
        {
            if (_close != null)
            {
                _close.Unlisten();
            }

            if (_ok != null)
            {
                _ok.Unlisten();
            }
        }
    }
}
