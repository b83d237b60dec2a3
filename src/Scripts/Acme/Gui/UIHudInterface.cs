using UnityEngine;

namespace Acme.Gui
{
    public class UIHudInterface : MonoBehaviour
    {
    }
}
