/*
 * Video variant: its bridge wraps the Java object returned by initVideo, and the listener's video
 * state messages feed ListenState.
 */
using Extentons.Bridge;
using UnityEngine;

namespace Advertising.AdSDK
{
    public class AdSDKVideoProvider : AdSDKFullscreenAdveriseProvider
    {
        public AdSDKVideoProvider(AndroidJavaObject proxy, AdSDKListener sdk, bool autopreload) 
            : base(new AndroidBridge(proxy.Call<AndroidJavaObject>("initVideo")), sdk, autopreload)
        {
            sdk.OnVideoStateChange = ListenState;
        }

    }
}
