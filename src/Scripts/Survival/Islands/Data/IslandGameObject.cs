using UnityEngine;

namespace Survival.Islands.Data
{
    public class IslandGameObject : MonoBehaviour
    {
    }
}
