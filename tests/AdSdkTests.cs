/*
 * Drives the advertising SDK layer through its native answers. Each test resolves AdvertiseManager
 * from a freshly loaded scene and pushes state strings into the listener. It then checks the
 * results handed to the callbacks, the calls recorded on the native AndroidJavaObject and what the
 * crash handler receives. All callbacks append to one list, so each assertion on _results covers
 * every answer since the test began.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Advertising;
using Advertising.AdSDK;
using Advertising.Enums;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AdSdkTests : GameTest
    {
        /// <summary>
        /// Shared by every Show and Preload call in a test. xUnit builds a new test instance per
        /// test, so the list starts empty each time.
        /// </summary>
        private readonly List<Result> _results = new List<Result>();

        // The native object that a provider or the crash handler talks to.
        private static AndroidJavaObject Native(string name) => AndroidJavaObject.Created.Last(o => o.ClassName == name);

        /// <summary>
        /// Takes the last listener that FindObjectsOfType returns, and every state string in these
        /// tests goes to that one.
        /// </summary>
        private static AdSDKListener Listener => UnityEngine.Object.FindObjectsOfType<AdSDKListener>().Last();

        [Fact]
        public void VideoIsShownOnceReadyAndSucceedsAfterTheNativeAnswer()
        {
            // Before any READY state, Show answers NoAdvertise at once, with no frame run.
            var video = Resolve<AdvertiseManager>().Controller.Video;
            video.Show(_results.Add);
            Assert.Equal(new[] { Result.NoAdvertise }, _results);

            // After READY the video reports ready, and Show sends showAd to the native object
            // found by the initVideo class name.
            Listener.VideoState("READY");
            Assert.True(video.IsReady());
            video.Show(_results.Add);
            Assert.Contains(Native("initVideo").Calls, call => call.Method == "showAd");
            // After SHOWED the result stays pending through 1.9 s and is Success by 2.1 s, so the
            // answer waits roughly two seconds.
            Listener.VideoState("SHOWED");
            Host.Run(1.9f);
            Assert.Single(_results);
            Host.Run(0.2f);
            Assert.Equal(Result.Success, _results.Last());

            // REWARD completes the show within one frame, without the SHOWED delay.
            Listener.VideoState("READY");
            video.Show(_results.Add);
            Listener.VideoState("REWARD");
            Host.Frame();
            Assert.Equal(new[] { Result.NoAdvertise, Result.Success, Result.Success }, _results);
        }

        [Fact]
        public void InterstitialFailsWhenTheSdkDoesNotAnswer()
        {
            // A READY interstitial that gets no native answer is still pending at 4.9 s and has
            // failed by 5.1 s.
            var interstitial = Resolve<AdvertiseManager>().Controller.Interstitial;
            Listener.InterstitialState("READY");
            interstitial.Show(_results.Add);
            Host.Run(4.9f);
            Assert.Empty(_results);
            Host.Run(0.2f);
            Assert.Equal(new[] { Result.Fail }, _results);

            // A late "SHOWED" and a second show soon after are not failed by an earlier show's timer.
            Listener.InterstitialState("READY");
            interstitial.Show(_results.Add);
            Host.Run(4f);
            Listener.InterstitialState("SHOWED");
            Host.Run(2.1f);
            Listener.InterstitialState("READY");
            interstitial.Show(_results.Add);
            Listener.InterstitialState("SHOWED");
            Host.Run(2.1f);
            Listener.InterstitialState("READY");
            // This third show gets no answer, and 4 s is under the 5 s limit, so it adds nothing.
            // The first show's timer would have expired during the 2.1 s runs, yet no Fail was
            // added.
            interstitial.Show(_results.Add);
            Host.Run(4f);
            Assert.Equal(new[] { Result.Fail, Result.Success, Result.Success }, _results);
        }

        [Fact]
        public void PreloadAnswersByAutopreloadConnectionAndState()
        {
            // The video of the container's manager answers Preload with GlobalError, the first
            // entry below.
            Resolve<AdvertiseManager>().Controller.Video.Preload(_results.Add);

            // A second manager made with new, outside the container. The rest of the test drives
            // its interstitial.
            var interstitial = new AdvertiseManager().Controller.Interstitial;
            Listener.InterstitialState("FAIL");
            Application.internetReachability = NetworkReachability.NotReachable;
            interstitial.Preload(_results.Add);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // Once reachable again, Preload moves the interstitial to Loading and sends preloadAd
            // to its native object.
            interstitial.Preload(_results.Add);
            Assert.Equal(AdState.Loading, interstitial.GetState());
            Assert.Equal("preloadAd", Native("initInterstitial").Calls.Last().Method);
            Listener.InterstitialState("READY");
            interstitial.Preload(_results.Add);
            Listener.InterstitialState("FAIL");
            interstitial.Preload(_results.Add);
            Listener.InterstitialState("FAIL");

            // Five Preload calls end with five results. The order shows the answer for each
            // connection and state.
            Assert.Equal(new[] { Result.GlobalError, Result.NoInternet, Result.Success, Result.GlobalError, Result.NoAdvertise }, _results);
        }

        [Fact]
        public void FailWithAutopreloadPreloadsAgainAfterTwentySeconds()
        {
            // A FAIL state starts no preload through 19.9 s, and one has been sent by 20.1 s.
            Resolve<AdvertiseManager>();
            Listener.VideoState("FAIL");
            Host.Run(19.9f);
            Assert.DoesNotContain(Native("initVideo").Calls, call => call.Method == "preloadAd");
            Host.Run(0.2f);
            Assert.Contains(Native("initVideo").Calls, call => call.Method == "preloadAd");
        }

        [Fact]
        public void UnknownStateThrows()
        {
            Resolve<AdvertiseManager>();
            // A state string outside the known set makes the listener throw
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => Listener.VideoState("CLOSED"));
        }

        [Fact]
        public void NativeCallsReachTheNativeAdObjectWithTheirArguments()
        {
            // Each native call must reach the nativeAd object in call order with its arguments.
            // The queries are expected to give 0, 0, null and false.
            var native = Resolve<AdvertiseManager>().Controller.Native;
            native.LoadMore();
            native.SendClick(2);
            native.SendImpression(3);
            native.Clean();
            Assert.Equal(0, native.Total());
            Assert.Equal(0, native.GetCurrentIndex());
            Assert.Null(native.GetCurrentJSON());
            Assert.False(native.IsPackageExists("com.example.app"));

            // Formats every recorded call as method(args), so the whole sequence is compared in
            // one assertion.
            var calls = Native("nativeAd").Calls.Select(call => call.Method + "(" + string.Join(",", call.Args) + ")");
            Assert.Equal(new[] { "loadMore()", "sendClick(2)", "sendImpression(3)", "clean()", "getTotalCount()",
                "getCurrentIndex()", "getCurrentJSON()", "isPackageExists(com.example.app)" }, calls);
        }

        /// <summary>
        /// Throws from Update, so the same exception and stack trace come up on every frame the
        /// host runs.
        /// </summary>
        private class Failing : MonoBehaviour
        {
            private void Update() => throw new InvalidOperationException("boom");
        }

        [Fact]
        public void AnExceptionIsReportedOncePerStackTraceOnAFollowingFrame()
        {
            // The plain Debug.Log line must not be reported. Across three frames of repeated
            // exceptions, exactly one sendCrash is expected, carrying the type and message as
            // "Exception:boom" and a stack trace through Failing.Update.
            Resolve<AdvertiseManager>();
            new GameObject("Failing").AddComponent<Failing>();
            Debug.Log("not an exception");
            Host.Frame();
            var crashes = Native("sdk.CrashReportHandler").Calls;
            Host.Frame();
            Host.Frame();

            var crash = Assert.Single(crashes);
            Assert.Equal("sendCrash", crash.Method);
            Assert.Equal("Exception:boom", crash.Args[0]);
            Assert.Contains("Failing.Update", (string)crash.Args[1]);
        }
    }
}
