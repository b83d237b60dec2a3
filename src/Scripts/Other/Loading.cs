/*
 * Run shows and Stop hides the loading object by toggling its active state.
 */
using Acme.Helpers;
using UnityEngine;

namespace Other
{
    public class Loading : MonoBehaviour
    {
        public void Run()
        {
            this.Activate();
        }

        public void Stop()
        {
            this.Deactivate();
        }
    }
}
