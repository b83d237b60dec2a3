using System;
using UnityEngine;

namespace Survival.Widgets.UI.Button
{
    public class UISimpleButton : MonoBehaviour
    {
        [SerializeField]
        private UnityEngine.UI.Button _button;

        public void Listen(Action onClick)
        {
            _button.onClick.AddListener(onClick.Invoke);
        }

        public void Unlisten()
        {
            _button.onClick.RemoveAllListeners();
        }
    }
}
