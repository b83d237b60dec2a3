/*
 * Once ListenClose is given a callback, the window runs it in every frame where Escape goes down;
 * a later ListenClose replaces the earlier callback.
 */
using System;
using UnityEngine;

namespace Acme.Gui.Abstractions
{
    public abstract class AbstractWindowPrefab : MonoBehaviour
    {
        private Action _onClose;

        public void ListenClose(Action onClose)
        {
            _onClose = onClose;
        }

        public abstract void Unlisten();

        private void Update()
        {
            if (_onClose != null && Input.GetKeyDown(KeyCode.Escape))
            {
                _onClose();
            }
        }
    }
}
