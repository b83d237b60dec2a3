/*
 * Builds the three ad providers over one Java SDK object; the listener object, kept across scene
 * loads, receives the SDK's callbacks, and the interstitial and video providers share it along
 * with the proxy.
 */
using Advertising.AdSDK;
using Advertising.Enums;
using Advertising.Interfaces;
using Extentons.Utils;
using UnityEngine;

namespace Advertising.Controllers
{
    public class AdSDKController : IAdvertiseController
    {
        private const string SDK_CLASS = "sdk.AdSDK";

        public IAdvertiseProvider Interstitial { get; }
        public IAdvertiseProvider Video { get; }
        public INativeProvider Native { get; }

        public AdSDKController(int autopreload)
        {
            var listener = new GameObject("AdSDKListener").AddComponent<AdSDKListener>();
            Object.DontDestroyOnLoad(listener.gameObject);

            var proxy = new AndroidJavaObject(SDK_CLASS, listener.name);
            // autopreload is a bit mask; each of these two providers gets true only when its own
            // AutoPreload bit is set in it.
            Interstitial = new AdSDKInterstitialProvider(proxy, listener, (autopreload & AutoPreload.Interstitial) != 0);
            Video = new AdSDKVideoProvider(proxy, listener, (autopreload & AutoPreload.Video) != 0);
            Native = new AdSDKNativeProvider(proxy);
            new CrashHandler(listener);
        }
    }
}
