using UnityEngine;

namespace Survival.Windows
{
    public class NoAdvManager : MonoBehaviour
    {
    }
}
