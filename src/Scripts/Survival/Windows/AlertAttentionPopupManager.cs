using Acme.Gui.Signals;
using UnityEngine;

namespace Survival.Windows
{
    /// <summary>
    /// The alert window: shows the key it is opened with ("NoInternet", "NoVideo") as its message.
    /// </summary>
    public class AlertAttentionPopupManager : MonoBehaviour, IWindowArgument<string>
    {
        public string Message { get; private set; }

        public void SetArgument(string key)
        {
            Message = key;
        }
    }
}
