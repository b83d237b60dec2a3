/*
 * Creates the advertising controller at construction, passing the autopreload flags on to it.
 */
using Advertising.Interfaces;

namespace Advertising
{
  public class AdvertiseManager
  {
    public readonly IAdvertiseController Controller;

    public AdvertiseManager(int autopreload = 0, string key = "YOUR_APPODEAL_APP_KEY")
    {
      Controller = new Controllers.AdSDKController(autopreload);
    }
  }
}
