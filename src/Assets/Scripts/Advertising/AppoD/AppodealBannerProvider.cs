/*
 * Maps banner positions onto Appodeal banner show calls, and hides the banner on request.
 */
using Advertising.Interfaces;

namespace Advertising.AppoD
{
  /// <summary>
  /// Баннер Appodeal
  /// </summary>
  public class AppodealBannerProvider : IBannerProvider
  {
    public AppodealBannerProvider()
    {
    }

    public void Show(Enums.BannerPosition position, int scene = 0)
    {
      switch (position)
      {
        case Enums.BannerPosition.HorizontalBottomCenter:
          AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.BANNER_BOTTOM);
          break;
        case Enums.BannerPosition.HorizontalTopCenter:
          AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.BANNER_TOP);
          break;
        // The vertical positions, and any value not listed, make no show call.
        case Enums.BannerPosition.VerticalLeftCenter:
          break;
        case Enums.BannerPosition.VerticalRightCenter:
          break;
      }
    }

    public void Hide()
    {
      AppodealAds.Unity.Api.Appodeal.hide(AppodealAds.Unity.Api.Appodeal.BANNER);
    }

    /// <summary>
    /// Destroy makes the same hide call as Hide.
    /// </summary>
    public void Destroy()
    {
      AppodealAds.Unity.Api.Appodeal.hide(AppodealAds.Unity.Api.Appodeal.BANNER);
    }

    public int GetBannerHeight()
    {
      // The height is reported as 0 whatever is on screen.
      return 0;
    }
  }

}
