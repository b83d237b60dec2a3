/*
 * Instance is null before any Awake and then the latest awoken manager; GetPicture indexes the
 * inspector list directly, so an out-of-range index throws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Plugins.Extensions.CrossPromoModule
{
    public class CrossPromoManager : MonoBehaviour
    {
        [SerializeField]
        private List<Sprite> _pictures = new List<Sprite>();

        public static CrossPromoManager Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        public Sprite GetPicture(int index)
        {
            return _pictures[index];
        }
    }
}
