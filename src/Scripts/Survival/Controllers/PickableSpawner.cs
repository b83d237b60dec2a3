/*
 * Adds each given pickable's transform as a target of the UIHudMarkerView bound by GameInstaller,
 * so the view ends up listing it.
 */
using Markers;
using Survival.Components;

namespace Survival.Controllers
{
    public class PickableSpawner
    {
        private readonly UIHudMarkerView _markerView;

        public PickableSpawner(UIHudMarkerView markerView)
        {
            _markerView = markerView;
        }

        public void CreateMarker(PickableComponent pickable)
        {
            _markerView.CreateMarker(pickable.transform);
        }
    }
}
