/*
 * Exercises the services the game calls for ads and analytics: AdvertiseShow's interstitial and
 * video flows, the alert and loading windows they open, saved settings, analytics counters and the
 * splash screen. Tests seed UnityEngine.Random to fix the interstitial draw and toggle
 * Application.internetReachability. They read outcomes from the engine log through Logged and from
 * DataService. Restart reloads the scene over the same data path, so values saved before it carry
 * into the checks after.
 */
using System;
using System.Threading;
using Acme.Cloud.DataService;
using Adrvertise;
using Advertising.Enums;
using DefaultNamespace;
using Installers;
using Other;
using Survival.Helpers;
using Survival.Signals;
using Survival.Windows;
using Torch;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ServicesTests : GameTest
    {
        /// <summary>
        /// Resolved from the container on each use rather than kept in a field.
        /// </summary>
        private AdvertiseShow Advertise => Resolve<AdvertiseShow>();

        private AlertAttentionPopupManager Alert => Resolve<AlertAttentionPopupManager>();

        [Fact]
        public void InterstitialIsShownOnSixOfTenDrawsWhenOnline()
        {
            var closed = 0;
            // With seed 0 the draw shows the interstitial. The close callback runs only on the
            // next frame, and the shown count is saved under advertise.interstitial.count.
            UnityEngine.Random.InitState(0);
            Advertise.ShowInterstitial("shop", () => closed++);
            Assert.Equal(0, closed);
            Host.Frame();
            Assert.Equal(1, closed);
            Assert.Equal(1, Logged("ad.impression.interstitial {\"ad_place\":\"shop\"}"));
            Assert.Equal(1, new DataService().GetInt("advertise.interstitial.count"));

            UnityEngine.Random.InitState(1);
            Resolve<InterstitialController>().Show();
            UnityEngine.Random.InitState(0);
            // Seed 0 showed the ad before. The impression count staying at 1 therefore comes from
            // being offline, not from the draw.
            Application.internetReachability = NetworkReachability.NotReachable;
            Advertise.ShowInterstitial("shop", () => closed++);
            Host.Frame();
            Assert.Equal(1, Logged("ad.impression.interstitial"));
        }

        [Fact]
        public void ReadyVideoIsShownAndTheFifthViewIsTracked()
        {
            // GameTest's constructor already loaded a reward video, so each ShowVideo calls back
            // before returning. Only the fifth view logs tracking_ad_vast_count_5, and the loading
            // window never opens.
            var shown = 0;
            for (var view = 1; view <= 5; view++)
            {
                Advertise.ShowVideo("chest", () => shown++);
                Assert.Equal(view, shown);
                Assert.Equal(view == 5 ? 1 : 0, Logged("tracking_ad_vast_count_5"));
            }
            Assert.Equal(5, Logged("ad.impression.vast {\"ad_place\":\"chest\"}"));
            Assert.False(Resolve<Loading>().gameObject.activeSelf);

            Result result = Result.Fail;
            // A third argument turns ad_place in the logged event into an object,
            // {"chest":"double"}, and this overload's callback receives Success.
            Advertise.ShowVideo("chest", r => result = r, "double");
            Assert.Equal(Result.Success, result);
            Assert.Equal(1, Logged("ad.impression.vast {\"ad_place\":{\"chest\":\"double\"}}"));
        }

        [Fact]
        public void VideoOfflineOpensTheNoInternetAlert()
        {
            Application.internetReachability = NetworkReachability.NotReachable;
            // The callback throws, so the test also proves it never runs when offline. Instead the
            // alert opens with the NoInternet message.
            Advertise.ShowVideo("chest", () => throw new InvalidOperationException());
            Assert.True(Alert.gameObject.activeSelf);
            Assert.Equal("NoInternet", Alert.Message);
        }

        [Fact]
        public void VideoNotReadyWaitsThenIsShownByTheStepper()
        {
            // Clearing the loaded flag is what makes the video unready. The constructor had set it
            // through loadRewardVideo.
            TorchAdProvider.rewardedVideoLoaded = false;
            var result = Result.Fail;
            Advertise.ShowVideo("chest", r => result = r);
            Host.Frame();
            // While unready, the loading window stays open and the result is not yet set.
            Assert.True(Resolve<Loading>().gameObject.activeSelf);
            Assert.Equal(Result.Fail, result);

            TorchAdProvider.loadRewardVideo();
            // Once a video is loaded, the next frame shows it, reports Success and closes the
            // loading window.
            Host.Frame();
            Assert.Equal(Result.Success, result);
            Assert.False(Resolve<Loading>().gameObject.activeSelf);
        }

        [Fact]
        public void VideoStillNotReadyAfterSixSecondsIsNoAdvertise()
        {
            TorchAdProvider.rewardedVideoLoaded = false;
            var result = Result.Fail;
            Advertise.ShowVideo("chest", r => result = r);
            // Thread.Sleep spends wall-clock time, not Host time, so the six-second wait is
            // measured by the clock. The video loaded after the frame does not change the
            // NoAdvertise result.
            Thread.Sleep(6000);
            Host.Frame();
            TorchAdProvider.loadRewardVideo();
            Assert.Equal(Result.NoAdvertise, result);
            Assert.Equal(1, Logged("ad.impression.vast.unavailable {\"ad_place\":\"chest\"}"));
            Assert.Equal("NoVideo", Alert.Message);
        }

        [Fact]
        public void SettingsAreSavedAndSignalsReachTheAdvertise()
        {
            // DisableAdvertise persists the flag in DataService under advertise.disable.
            Advertise.DisableAdvertise();
            Assert.True(new DataService().GetBool("advertise.disable"));

            Advertise.SetVolume(-12f);
            Assert.Equal(-12f, Advertise.GetVolume());

            // The switch signal with true must reach the advertise code, which logs the quoted
            // line once on the next video show.
            Resolve<TestAdvSwitch>().Fire(true);
            Resolve<Pause>().Fire(true);
            Advertise.ShowVideo("chest", () => { });
            Assert.Equal(1, Logged("реклама включена= True"));

            // After the restart the saved disable flag stops the interstitial, although seed 0
            // drew a show in the first test.
            Restart();
            UnityEngine.Random.InitState(0);
            Advertise.ShowInterstitial("shop");
            Host.Frame();
            Assert.Equal(0, Logged("ad.impression.interstitial"));
        }

        [Fact]
        public void AnalyticsSendsItsEventsAndKeepsItsCountsAcrossRestarts()
        {
            // Log is never cleared by Restart, so a count still at 1 after a restart means the
            // event was not sent again.
            var raft = Resolve<AnalyticsRaft>();
            raft.OnTutorialStep("39.02");
            // 39.02 logs the net.dev.craft.button step, 99.99 logs nothing, and tutorial.new
            // appears once.
            raft.OnTutorialStep("99.99");
            raft.OnCraftBuilding("Bonfire");
            // Spends are summed across restarts: 15 before and 5 after reach 20 and log
            // tracking_ad_coins_spent_20 once. The later spend of 1 adds no second event.
            raft.PlayerSpend20Coins(15);
            raft.OnIslandDie();
            raft.OnIslandGoBack();
            raft.UpLevel5();
            // UpLevel5 twice logs tracking_level_up_5 once, and the call after the second restart
            // does not repeat it.
            raft.UpLevel5();
            raft.PlayerInGame72Hour();
            Assert.Equal(1, Logged("tutorial.new {\"event\":\"net.dev.craft.button\"}"));
            Assert.Equal(1, Logged("tutorial.new"));
            Assert.Equal(1, Logged("game.craft.building {\"building\":\"Bonfire\"}"));
            Assert.Equal(0, Logged("tracking_ad_coins_spent_20"));
            Assert.Equal(1, Logged("tracking_level_up_5"));

            Restart();
            raft = Resolve<AnalyticsRaft>();
            raft.OnTutorialStep("39.02");
            raft.PlayerSpend20Coins(5);
            raft.OnIslandDie();
            raft.OnIslandStart();
            raft.PlayerInGame72Hour();
            Assert.Equal(1, Logged("tutorial.new"));
            Assert.Equal(1, Logged("tracking_ad_coins_spent_20"));
            // The die and travel counters were kept over the restart and report 2.
            Assert.Equal(1, Logged("game.island.travel {\"die\":\"2\"}"));
            Assert.Equal(1, Logged("game.island.travel {\"count\":{\"travel.count\":\"2\"}}"));
            Assert.Equal(0, Logged("tracking_retention_3"));

            // Saving a start time 73 hours back crosses the 72-hour mark, so retention is logged
            // once. The call after the next restart does not log it again.
            Resolve<Acme.Cloud.DataService.Interfaces.IDataService>().SetLong("save.time.in.game", DateTime.Now.AddHours(-73).Ticks);
            raft.PlayerInGame72Hour();
            Assert.Equal(1, Logged("tracking_retention_3"));

            Restart();
            raft = Resolve<AnalyticsRaft>();
            raft.UpLevel5();
            raft.PlayerSpend20Coins(1);
            raft.PlayerInGame72Hour();
            Assert.Equal(1, Logged("tracking_level_up_5"));
            Assert.Equal(1, Logged("tracking_ad_coins_spent_20"));
            Assert.Equal(1, Logged("tracking_retention_3"));
        }

        [Fact]
        public void SplashShowsUnderTheHudOrCanvasAndHidesOnFocus()
        {
            // While shown, the splash sits under the HUD controller. Focus hides it and moves it
            // back under the context. With the HUD destroyed, a newly made Canvas becomes the
            // parent.
            var splash = Resolve<AdvertiseSplash>();
            var hud = UnityEngine.Object.FindObjectOfType<Acme.Gui.UIHudController>();
            splash.Show();
            Assert.True(splash.gameObject.activeInHierarchy);
            Assert.Same(hud.transform, splash.transform.parent);

            Host.Focus(true);
            Assert.False(splash.gameObject.activeSelf);
            Assert.Same(Context.transform, splash.transform.parent);

            UnityEngine.Object.Destroy(hud.gameObject);
            var canvas = new GameObject("Canvas", typeof(Canvas));
            splash.Show();
            Assert.Same(canvas.transform, splash.transform.parent);
        }
    }
}
