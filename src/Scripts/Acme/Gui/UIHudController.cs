using UnityEngine;

namespace Acme.Gui
{
    public class UIHudController : MonoBehaviour
    {
    }
}
