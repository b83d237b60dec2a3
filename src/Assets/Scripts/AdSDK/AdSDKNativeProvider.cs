/*
 * Forwards native-ad requests one to one to a Java object taken from the proxy, and returns the
 * Java results as they come back. Items are addressed by an index that is passed to the Java side
 * unchanged.
 */
using Advertising.Enums;
using Advertising.Interfaces;
using Extentons.Bridge;
using Extentons.NativeBridge;
using UnityEngine;

namespace Advertising.AdSDK
{
  public class AdSDKNativeProvider : INativeProvider
  {
    private readonly INativeBridge _bridge;

    public AdSDKNativeProvider(AndroidJavaObject proxy)
    {
      // Get reads a Java field here, unlike the Call used by the full-screen providers.
      _bridge = new AndroidBridge(proxy.Get<AndroidJavaObject>("nativeAd"));
    }

    public void LoadMore()
    {
      _bridge.Invoke("loadMore");
    }

    public int Total()
    {
      // The total count and the current index are both fetched from the Java object on each call;
      // nothing is cached here.
      return _bridge.Invoke<int>("getTotalCount");
    }

    public string GetCurrentJSON()
    {
      return _bridge.Invoke<string>("getCurrentJSON");
    }

    public int GetCurrentIndex()
    {
      return _bridge.Invoke<int>("getCurrentIndex");
    }

    public void SendClick(int index)
    {
      _bridge.Invoke("sendClick", index);
    }

    public void SendImpression(int index)
    {
      _bridge.Invoke("sendImpression", index);
    }

    public void Clean()
    {
      _bridge.Invoke("clean");
    }

    public bool IsPackageExists(string package)
    {
      return _bridge.Invoke<bool>("isPackageExists", package);
    }
  }
}
