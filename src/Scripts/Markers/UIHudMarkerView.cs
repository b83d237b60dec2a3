/*
 * Collects the transforms markers are made for; nothing is removed, and a repeated target is added
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Markers
{
    public class UIHudMarkerView : MonoBehaviour
    {
        public readonly List<Transform> Targets = new List<Transform>();

        public void CreateMarker(Transform target)
        {
            Targets.Add(target);
        }
    }
}
