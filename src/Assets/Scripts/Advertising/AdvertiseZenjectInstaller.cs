/*
 * Registers the ad manager and the analytics controller as singletons.
 */
using Analytics;
using Zenject;

public class AdvertiseZenjectInstaller : MonoInstaller
{
	public override void InstallBindings()
	{
		Container.BindInterfacesAndSelfTo<Advertising.AdvertiseManager>().AsSingle();
		// The flag value 1 | 2 = 3 is supplied only to AdvertiseManager, where it fills the int
		// autopreload parameter.
		Container.BindInstance(Advertising.Enums.AutoPreload.Video | Advertising.Enums.AutoPreload.Interstitial).WhenInjectedInto<Advertising.AdvertiseManager>();
		
		Container.BindInterfacesAndSelfTo<AnalyticsController>().AsSingle();
	}
}
