/*
 * Drives one full-screen ad unit on the native side through a bridge, and tracks its state from
 * text messages that the listener hands to ListenState. Preload sends preloadAd and Show sends
 * showAd. READY and FAIL set the state and answer a waiting preload callback. REWARD and SHOWED
 * cancel a 5 second fail timer and report success after a short delay. All timers run as
 * coroutines on the shared listener object, and with autopreload on, manual preloads are refused.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Advertising.Enums;
using Advertising.Interfaces;
using Extentons.Bridge;
using Extentons.NativeBridge;
using UnityEngine;

namespace Advertising.AdSDK
{
    public class AdSDKFullscreenAdveriseProvider : IAdvertiseProvider
    {
        protected readonly INativeBridge _bridge;
        private AdState _currentState;
        private Action<Result> _preloadAction;
        private Action<Result> _onShowResult;
        private readonly bool _autopreload;
        private readonly AdSDKListener _sdk;
        private Coroutine _failTimer;

        public AdSDKFullscreenAdveriseProvider(INativeBridge bridge, AdSDKListener sdk, bool autopreload)
        {
            _bridge = bridge;
            _sdk = sdk;
            _autopreload = autopreload;
            // Starting in Loading means that a Preload made before the first READY or FAIL message
            // is answered with GlobalError.
            _currentState = AdState.Loading;
        }

        private IEnumerator DismissTimer(float time)
        {
            yield return new WaitForSeconds(time);
            
            // Both timers clear the callback after using it. When several timers race after one
            // Show, only the first to finish reports.
            _onShowResult?.Invoke(Result.Success);
            _onShowResult = null;
        }
        
        private IEnumerator FailTimer(float time)
        {
            yield return new WaitForSeconds(time);
            
            _onShowResult?.Invoke(Result.Fail);
            _onShowResult = null;
        }

        private IEnumerator PreloadAfterShow()
        {
            yield return new WaitForSeconds(5f);
            _Preload();
        }

        public void Show(Action<Result> onShowResult)
        {
            // Any state other than Ready is answered with NoAdvertise at once, and nothing is sent
            // to the native side.
            if (_currentState!=AdState.Ready)
            {
                onShowResult?.Invoke(Result.NoAdvertise);
                return;
            }
            
            _currentState = AdState.Idle;
            _onShowResult = onShowResult;
            // If no REWARD or SHOWED message arrives within 5 seconds, the show is reported as
            // Fail.
            _failTimer = _sdk.StartCoroutine(FailTimer(5f));
            // Five seconds later, _Preload starts a new load unless a message has meanwhile set
            // Loading or Ready.
            if (_autopreload) _sdk.StartCoroutine(PreloadAfterShow());
            _bridge.Invoke("showAd");
        }

        public void Preload(Action<Result> onPreloadResult)
        {
            if (_autopreload)
            {
                onPreloadResult?.Invoke(Result.GlobalError);
                return;
            }
            
            if (IsNotInternetConnection())
            {
                onPreloadResult?.Invoke(Result.NoInternet);
                return;
            }

            _preloadAction = onPreloadResult;
            _Preload();
        }

        private void _Preload()
        {
            // A load that is already running or has finished is not restarted; a waiting preload
            // callback gets GlobalError instead.
            if (_currentState == AdState.Loading || _currentState == AdState.Ready)
            {
                _preloadAction?.Invoke(Result.GlobalError);
                _preloadAction = null;
                return;
            }
            
            _currentState = AdState.Loading;
            _bridge.Invoke("preloadAd");
        }

        public bool IsReady()
        {
            return _currentState == AdState.Ready;
        }

        public AdState GetState()
        {
            return _currentState;
        }

        protected void ListenState(string state)
        {
            switch (state)
            {
                case "READY":
                    SwitchState(AdState.Ready);
                    break;
                case "FAIL":
                    SwitchState(AdState.NotReady);
                    break;
                case "REWARD":
                    StopFailTimer();
                    // REWARD reports success almost at once, while SHOWED reports it after 2
                    // seconds.
                    _sdk.StartCoroutine(DismissTimer(0.01f));
                    break;
                case "SHOWED":
                    StopFailTimer();
                    _sdk.StartCoroutine(DismissTimer(2f));
                    break;
                default:
                    throw new InvalidOperationException("Check Listener");
            }
        }

        private void StopFailTimer()
        {
            if (_failTimer != null) _sdk.StopCoroutine(_failTimer);
        }

        private void SwitchState(AdState state)
        {
            _currentState = state;
            // With autopreload, every failure schedules a retry 20 seconds later, which runs only
            // if the state is still NotReady.
            if (_currentState == AdState.NotReady && _autopreload)
            {
                _sdk.StartCoroutine(Autopreload());
            }
            
            if (_preloadAction ==null) return;
            
            // For example, FAIL answers a waiting Preload with NoAdvertise, and READY answers it
            // with Success.
            _preloadAction.Invoke(_currentState == AdState.Ready ? Result.Success : Result.NoAdvertise);
            _preloadAction = null;
        }

        private IEnumerator Autopreload()
        {
            yield return new WaitForSeconds(20f);
            
            if (_currentState == AdState.NotReady)
                _Preload();
        }
        
        private static bool IsNotInternetConnection()
        {
            return Application.internetReachability == NetworkReachability.NotReachable;
        }
    }
}
