/*
 * Shows interstitial and rewarded video ads through the static TorchAdProvider, adding a loading
 * indicator, analytics events and alert popups around each show. An interstitial runs a close
 * callback when it closes. Rewarded video keeps one pending request in fields. That request is
 * shown at once, or it waits until Step finds a video ready or six seconds pass. Each outcome goes
 * through OnComplete to CompleteVideo and then to the caller. Initialize loads the saved
 * ad-disable flag and creates the dispatcher object that the interstitial close path queues work
 * onto.
 */
using System;
using System.Collections.Generic;
using Acme.Analytics;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Adrvertise;
using Advertising;
using Advertising.Enums;
using Installers;
using Other;
using Spreadsheets.Stepables;
using Survival.Signals;
using Survival.Windows;
using Torch;
using UnityEngine;
using UnityEngine.Audio;
using Zenject;

namespace DefaultNamespace
{
    public class AdvertiseShow : IInitializable, IStepable
    {
        private readonly AdvertiseSplash _splash;
        private readonly AdvertiseManager _advertise;
        private readonly AnalyticsManager _analyticsManager;
        private readonly AnalyticsRaft _analyticsRaft;
        private readonly Transitions _transitions;
        private readonly TestAdvSwitch _advSwitch;
        private readonly IDataService _dataService;
        private readonly Pause _pause;
        private readonly AudioMixer _audioMixer;
        private readonly Loading _loading;

        /// <summary>
        /// These fields hold the pending rewarded request: the result callback, the place and any
        /// extra analytics text. CompleteVideo reads them later, so a second ShowVideo before
        /// completion replaces the first request's values.
        /// </summary>
        private Action<Result> _videoShowResult;
        private Action _videoShow;
        private string _placeShowVideo;
        private string _addAnalyticsData;
        private bool _isAdvEnable;

        public bool IsPaused { get; private set; }

        /// <summary>
        /// Opens popups through the windows controller; Alert takes a string key, which this class
        /// passes as NoInternet or NoVideo.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<AlertAttentionPopupManager, string> Alert;
            public readonly OpenSignal<NoAdvManager> DisableAdv;

            public Transitions(WindowsController windows)
            {
                Alert = windows.Window<AlertAttentionPopupManager, string>();
                DisableAdv = windows.Window<NoAdvManager>();
            }
        }

        private const string ADV_SAVE_KEY = "advertise.disable";
        private const string ADV_COUNT_KEY = "advertise.interstitial.count";
        private bool _currentPause = true;
        private bool _advDisabled;
        private float _previousVolume;
        private bool _needRemovePause;
        /// <summary>
        /// True while a rewarded request waits for a video to load; _waitingVideoTime holds the
        /// DateTime.Now ticks from when the wait began, and Step polls both.
        /// </summary>
        private bool _isWaitingVideo;
        private long _waitingVideoTime;

        public AdvertiseShow(
            AdvertiseSplash splash,
            AdvertiseManager advertise,
            AnalyticsManager analyticsManager,
            AnalyticsRaft analyticsRaft,
            Transitions transition,
            TestAdvSwitch advSwitch,
            IDataService dataService,
            Pause pause,
            AudioMixer audioMixer,
            Loading loading)
        {
            _splash = splash;
            _advertise = advertise;
            _analyticsManager = analyticsManager;
            _analyticsRaft = analyticsRaft;
            _transitions = transition;
            _advSwitch = advSwitch;
            _dataService = dataService;
            _pause = pause;
            _audioMixer = audioMixer;
            _loading = loading;

            _advSwitch.Listen(AdvSwitch);
            _pause.Listen(OnPause);
        }

        public void ShowInterstitial(string place, Action onSuccess = null)
        {
            // Skips the show when ads are disabled, when Random.value falls below 0.6 (about six
            // calls in ten), or when offline; onSuccess then never runs.
            if (_advDisabled
                || UnityEngine.Random.value < 0.6f
                || NoInternet())
                return;
            SetPauseForIOS(true);
            Action handler = null;
            Action onAdClosed = () =>
            {
                SetPauseForIOS(false);
                Debug.Log("Interstitial show result");
                _analyticsManager.Event("ad.impression.interstitial", new Dictionary<string, object> { { "ad_place", place } });
                if (onSuccess != null)
                {
                    onSuccess();
                }
                _dataService.SetInt(ADV_COUNT_KEY, 1);
                _dataService.Save();

            };

            // The handler removes itself from the static event on its first call, then queues the
            // close logic onto Unity's main thread through the dispatcher.
            handler = () =>
            {
                TorchAdProvider.interstitialAdClosed -= handler;
                UnityMainThreadDispatcher.Instance().Enqueue(onAdClosed);
            };
            TorchAdProvider.interstitialAdClosed += handler;
            TorchAdProvider.showInterstitial();
        }

        public void ShowVideo(string place, Action<Result> onComplete, string addAnalyticsData = null)
        {
            Debug.Log("реклама включена= " + _isAdvEnable);
            // An offline request ends here with the NoInternet alert; no callback runs and no
            // loading indicator starts.
            if (NoInternet())
            {
                _transitions.Alert.Fire("NoInternet");
                return;
            }

            _loading.Run();
            _videoShowResult = onComplete;
            _placeShowVideo = place;
            _addAnalyticsData = addAnalyticsData;
            SetPauseForIOS(true);

            // With no video ready the request is parked; Step then shows it once ready or ends it
            // with NoAdvertise after six seconds.
            if (!IsVideoReady())
            {
                _waitingVideoTime = DateTime.Now.Ticks;
                _isWaitingVideo = true;
                return;
            }

            _isWaitingVideo = false;
            ShowReadyVideo();
        }

        private void ShowReadyVideo()
        {
            Action handler = null;
            // Self-removing handler on the static rewarded close event; any close is reported as
            // Result.Success.
            handler = () =>
            {
                TorchAdProvider.rewardBasedAdDidClosedEvent -= handler;//показ окончен
                OnComplete(Result.Success);
            };
            TorchAdProvider.rewardBasedAdDidClosedEvent += handler;
            TorchAdProvider.showRewardedVideo();
        }

        /// <summary>
        /// Stores the parameterless callback in _videoShow and sends the result through OnShow,
        /// which calls it only for results ordered at or below Success.
        /// </summary>
        public void ShowVideo(string place, Action onComplete)
        {
            _videoShow = onComplete;
            ShowVideo(place, OnShow);
        }

        private void OnShow(Result result)
        {
            if (result <= Result.Success)
            {
                _videoShow?.Invoke();
            }
        }

        /// <summary>
        /// Every rewarded request ends here: CompleteVideo stops loading and reports, then the same
        /// result goes to the stored caller callback.
        /// </summary>
        private void OnComplete(Result result)
        {
            CompleteVideo(result);
            if (_videoShowResult != null)
            {
                _videoShowResult(result);
            }
        }

        private void CompleteVideo(Result result)
        {
            _loading.Stop();
            SetPauseForIOS(false);
            // Results ordered above Success are failures. NoInternet raises its alert, while
            // NoAdvertise logs the unavailable event and raises NoVideo. Any other failure only
            // stops loading.
            if (result > Result.Success)
            {
                if (result != Result.NoInternet)
                {
                    if (result == Result.NoAdvertise)
                    {
                        _analyticsManager.Event("ad.impression.vast.unavailable",
                            new Dictionary<string, object> {{"ad_place", _placeShowVideo}});
                        _transitions.Alert.Fire("NoVideo");
                    }
                }
                else
                {
                    _transitions.Alert.Fire("NoInternet");
                }
            }
            else
            {
                // With extra analytics text, ad_place becomes a nested dictionary from place to
                // that text; place "shop" with "x2" sends {"shop": "x2"} instead of the plain
                // place string.
                if (!string.IsNullOrEmpty(_addAnalyticsData))
                {
                    var placeData = new Dictionary<string, object> {{_placeShowVideo, _addAnalyticsData}};
                    _analyticsManager.Event("ad.impression.vast",
                        new Dictionary<string, object> {{"ad_place", placeData}});
                }
                else
                {
                    _analyticsManager.Event("ad.impression.vast",
                        new Dictionary<string, object> {{"ad_place", _placeShowVideo}});
                }

                _analyticsRaft.ShowVideo5();
            }
        }

        public void ShowBanner(BannerPlace place)
        {
        }

        public void HideBanner()
        {
        }

        public bool IsVideoReady()
        {
            return TorchAdProvider.isRewardedVideoReady();
        }

        public bool NoInternet()
        {
            return Application.internetReachability == NetworkReachability.NotReachable;
        }

        /// <summary>
        /// Reading the disable flag here means interstitials honour an earlier DisableAdvertise
        /// from this point on.
        /// </summary>
        public void Initialize()
        {
            LoadDisabledAdvetise();
            var obj = new GameObject("UnityMainThreadDispatcher");
            obj.AddComponent<UnityMainThreadDispatcher>();
        }

        /// <summary>
        /// Runs once, before the first instance is created or any static member is used, so the
        /// provider is set up and a rewarded video starts loading before any show call.
        /// </summary>
        static AdvertiseShow()
        {
            TorchAdProvider.init();
            TorchAdProvider.loadRewardVideo();
        }

        /// <summary>
        /// The flag is saved across sessions but is checked only by ShowInterstitial, not by
        /// ShowVideo.
        /// </summary>
        public void DisableAdvertise()
        {
            _advDisabled = true;
            _dataService.SetBool(ADV_SAVE_KEY, _advDisabled);
            _dataService.Save();
        }

        private void LoadDisabledAdvetise()
        {
            _advDisabled = false;
            if (_dataService.Has(ADV_SAVE_KEY))
            {
                _advDisabled = _dataService.GetBool(ADV_SAVE_KEY);
            }
        }

        private void OnPause(bool current)
        {
            _currentPause = current;
        }

        private void SetPauseForIOS(bool pause)
        {
        }

        public void SetVolume(float value)
        {
            // Sets the mixer's exposed parameter named Volume; GetVolume reads the same parameter
            // and ignores GetFloat's success flag.
            _audioMixer.SetFloat("Volume", value);
        }

        public float GetVolume()
        {
            _audioMixer.GetFloat("Volume", out var value);
            return value;
        }

        private void AdvSwitch(bool isAdvEnable)
        {
            _isAdvEnable = isAdvEnable;
        }



        /// <summary>
        /// Does nothing unless a rewarded request is waiting; otherwise it shows the video once
        /// ready or gives up on timeout.
        /// </summary>
        public void Step()
        {
            if (!_isWaitingVideo)
                return;

            if (IsVideoReady())
            {
                _isWaitingVideo = false;
                ShowReadyVideo();
            }
            else
            {
                // Integer division truncates, so 65,000,000 ticks gives 6 seconds and triggers the
                // timeout, while 59,999,999 gives 5 and keeps waiting.
                var elapsedSec = (DateTime.Now.Ticks - _waitingVideoTime) / TimeSpan.TicksPerSecond;
                if (elapsedSec >= 6) //6 секунд
                {
                    _isWaitingVideo = false;
                    OnComplete(Result.NoAdvertise);
                }
            }
        }
    }
}
