// Stand-in for the Torch ad network's SDK (Torch.TorchAdProvider): no ad is fetched or shown. A shown ad
// closes at once (its closed event is raised); a rewarded video is ready once loaded.
using System;

namespace Torch
{
    public static class TorchAdProvider
    {
        public static event Action interstitialAdClosed;
        public static event Action rewardBasedAdDidClosedEvent;

        // Only a test's own call sets this back to false.
        public static bool rewardedVideoLoaded;

        public static void init() { }
        public static void loadRewardVideo() => rewardedVideoLoaded = true;
        public static bool isRewardedVideoReady() => rewardedVideoLoaded;
        public static void showInterstitial() => interstitialAdClosed?.Invoke();
        public static void showRewardedVideo() => rewardBasedAdDidClosedEvent?.Invoke();
    }
}
