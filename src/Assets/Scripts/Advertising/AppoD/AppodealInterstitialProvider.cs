/*
 * Interstitial variant: passes its ad type number to the base class and hooks the listener's
 * interstitial show-result and state callbacks to it.
 */
using Advertising.Enums;

namespace Advertising.AppoD
{
    /// <summary>
    /// Inter Appodeal
    /// </summary>
    public class AppodealInterstitialProvider : AppodealFullscreenAdvertiseProvider
    {
        public AppodealInterstitialProvider(AppodealListener sdk, bool autopreload) : base(3, autopreload)
        {
            sdk.OnInterstitialShowResult = OnShowResult;
            sdk.OnInterstitialStateChange = OnStateChange;
        }
    }
}
