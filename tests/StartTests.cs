/*
 * Checks start-up two ways. Program.Main runs the example for a given number of seconds over a
 * data path, returns 0 and logs the loaded scene and the game time run. The installer binds the ad
 * services, creates the native SDK object and makes the alert window once under the HUD.
 */
using System.Linq;
using Acme.Gui;
using Advertising;
using Advertising.Controllers;
using DefaultNamespace;
using Example;
using Survival.Windows;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void ExampleStartsTheGameAndRunsFrames()
        {
            // The "2" argument is the game time run, echoed in the log as "2.0 s".
            Assert.Equal(0, Program.Main(new[] { "2", DataPath }));

            var scene = Log.Single(line => line.StartsWith("[Example] scene loaded"));
            Assert.Contains("AdSDKListener", scene);
            Assert.Contains("UnityMainThreadDispatcher", scene);
            Assert.Contains("[Example] 2.0 s of game time run", Log);
        }

        [Fact]
        public void GameInstallerBindsTheAdsAndMakesAWindowOnceUnderTheHud()
        {
            Assert.NotNull(Resolve<AdvertiseShow>());
            Assert.NotNull(UnityMainThreadDispatcher.Instance());
            Assert.IsType<AdSDKController>(Resolve<AdvertiseManager>().Controller);
            Assert.Contains(AndroidJavaObject.Created, o => o.ClassName == "sdk.AdSDK");

            var window = Resolve<AlertAttentionPopupManager>();
            // Resolving twice yields the same window, and the HUD holds exactly one such window,
            // hidden at start.
            Assert.Same(window, Resolve<AlertAttentionPopupManager>());
            Assert.Same(Object.FindObjectOfType<UIHudController>().transform, window.transform.parent);
            Assert.False(window.gameObject.activeSelf);
            Assert.Single(Object.FindObjectOfType<UIHudController>().GetComponentsInChildren<AlertAttentionPopupManager>());
        }
    }
}
