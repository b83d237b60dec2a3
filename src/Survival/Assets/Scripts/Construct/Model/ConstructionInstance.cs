/*
 * Wraps a Section on a GameObject: Uid and Element read through to it, Set replaces it and returns
 * this for chaining, and Destory removes the whole GameObject.
 */
using UnityEngine;

namespace Construct.Model {
	public class ConstructionInstance : MonoBehaviour {
		[SerializeField]
		private Section _section;

		public string Uid {
			get { return _section.Uid; }
		}

		public string Element {
			get { return _section.Element; }
		}

		public Section Section {
			get { return _section; }
		}

		public ConstructionInstance Set(Section section) {
			_section = section;
			return this;
		}

		public void Destory() {
			GameObject.Destroy(gameObject);
		}
	}
}
