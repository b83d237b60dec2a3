/*
 * Pairs one tutorial step's uid with its UI objects. Activate shows the highlight and background
 * and moves the touch target to the end of its sibling list, which in Unity UI draws it on top;
 * Deactivate hides them and moves the target to the front.
 */
using UnityEngine;

namespace Tutorial
{
    [System.Serializable]
    public class UITutorialElement
    {
        [SerializeField]
        private string _uid;

        [SerializeField]
        private GameObject _element;

        [SerializeField]
        private GameObject _background;

        [SerializeField]
        private Transform _elementTouch;

        public string Uid { get { return _uid; } }

        public void Activate()
        {
            _element.SetActive(true);
            _background.SetActive(true);
            _elementTouch.SetAsLastSibling();
        }

        public void Deactivate()
        {
            _element.SetActive(false);
            _background.SetActive(false);
            _elementTouch.SetAsFirstSibling();
        }
    }
}
