using UnityEngine;

namespace Survival.Components
{
    public class BoatView : MonoBehaviour
    {
    }
}
