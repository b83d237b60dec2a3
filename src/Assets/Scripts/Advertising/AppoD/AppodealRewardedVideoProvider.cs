/*
 * Rewarded video variant: passes its own ad type number and connects the listener's video
 * callbacks to the base handlers.
 */
using Advertising.Enums;

namespace Advertising.AppoD
{
    /// <summary>
    /// Rewarded Appodeal
    /// </summary>
    public class AppodealRewardedVideoProvider : AppodealFullscreenAdvertiseProvider
    {
        public AppodealRewardedVideoProvider(AppodealListener sdk, bool autopreload) : base(128, autopreload)
        {
            sdk.OnVideoShowResult = OnShowResult;
            sdk.OnVideoStateChange = OnStateChange;
        }
    }
}
