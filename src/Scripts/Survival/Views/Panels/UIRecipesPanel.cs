using UnityEngine;

namespace Survival.Views.Panels
{
    public class UIRecipesPanel : MonoBehaviour
    {
    }
}
