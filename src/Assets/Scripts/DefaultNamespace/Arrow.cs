/*
 * Places this UI element on one edge of the _parent rect, chosen by _orientation; ticking _refresh
 * in the Inspector re-runs the placement on the next frame.
 */
using UnityEngine;

namespace DefaultNamespace {
	public class Arrow : MonoBehaviour {
		[SerializeField]
		private RectTransform _parent;

		[SerializeField]
		private Orientation _orientation;

		[SerializeField]
		private bool _refresh;

		private void Update() {
			if (_refresh) {
				_refresh = false;
				Show();
			}
		}

		public void Show() {
			if (_parent != null) {
				// Offsets from the parent's position by half its sizeDelta toward the chosen side,
				// e.g. a 200x100 parent with Up gives down=(0,-1) and moves the arrow 50 units
				// above it.
				Vector3 down = new Vector3(_orientation == Orientation.Right ? -1 : (_orientation == Orientation.Left) ? 1 : 0, _orientation == Orientation.Up ? -1 : _orientation == Orientation.Down ? 1 : 0, 0);
				var trans = GetComponent<RectTransform>();
				var size = _parent.sizeDelta;
				trans.position = _parent.position - new Vector3(size.x * 0.5f * down.x, size.y * 0.5f * down.y, 0);
			}
		}
	}
}
