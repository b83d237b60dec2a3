using UnityEngine;

namespace Survival.Components
{
    public class PickableComponent : MonoBehaviour
    {
    }
}
