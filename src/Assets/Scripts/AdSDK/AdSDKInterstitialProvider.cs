/*
 * Interstitial variant: its bridge wraps the Java object returned by initInterstitial, and the
 * listener's interstitial state messages are routed to ListenState.
 */
using Extentons.Bridge;
using UnityEngine;

namespace Advertising.AdSDK
{
    public class AdSDKInterstitialProvider : AdSDKFullscreenAdveriseProvider
    {
        public AdSDKInterstitialProvider(AndroidJavaObject proxy, AdSDKListener sdk, bool autopreload) 
            : base(new AndroidBridge(proxy.Call<AndroidJavaObject>("initInterstitial")), sdk, autopreload)
        {
            sdk.OnInterstitalStateChange = ListenState;
        }
    }
}
