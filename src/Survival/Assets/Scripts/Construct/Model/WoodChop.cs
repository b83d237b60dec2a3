/*
 * Moves a chop effect to a position and turns on both particle systems, playing the first with its
 * children. ShowConstructions separately toggles the first GameObject tagged BuildFoundation.
 */
using UnityEngine;

namespace Construct.Model {
	public class WoodChop : MonoBehaviour {
		[SerializeField]
		private ParticleSystem _chops;

		[SerializeField]
		private ParticleSystem _chops2;

		private bool _play;

		public void Show(Vector3 pos) {
			transform.position = pos;
			_chops.gameObject.SetActive(true);
			_chops2.gameObject.SetActive(true);
			_chops.Play(true);
			_play = true;
		}

		public void ShowConstructions(bool show) {
			// A missing tagged object is simply skipped.
			var foundation = GameObject.FindGameObjectWithTag("BuildFoundation");
			if (foundation != null) {
				foundation.SetActive(show);
			}
		}

		private void Update() {
		}
	}
}
