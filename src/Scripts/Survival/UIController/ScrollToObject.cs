/*
 * Maps child index to scroll position, top 1 to bottom 0: with 5 children, index 2 gives 1 − 2/4 =
 * 0.5; one child or none gives 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.UIController
{
    public class ScrollToObject : MonoBehaviour
    {
        [SerializeField]
        private ScrollRect _scrollRect;

        public void MoveToObject(int index)
        {
            var count = _scrollRect.content.childCount;
            _scrollRect.verticalNormalizedPosition = count > 1 ? 1f - (float) index / (count - 1) : 1f;
        }
    }
}
