using System;
using UnityEngine;

namespace Advertising.AdSDK
{
    /// <summary>
    /// Receives the native SDK's messages ("READY", "FAIL", "SHOWED", "REWARD"), sent by method name.
    /// </summary>
    public class AdSDKListener : MonoBehaviour
    {
        public Action<string> OnInterstitalStateChange;
        public Action<string> OnVideoStateChange;

        public void InterstitialState(string state)
        {
            OnInterstitalStateChange?.Invoke(state);
        }

        public void VideoState(string state)
        {
            OnVideoStateChange?.Invoke(state);
        }
    }
}
