/*
 * Wraps one Appodeal full-screen ad type, chosen by the number the subclass passes in, and keeps a
 * state that the Appodeal listener updates through OnStateChange and OnShowResult. Preload asks
 * Appodeal to cache the type and holds its callback until the next state change. Show accepts only
 * the Ready state, marks it Idle, and holds its callback until the show result arrives.
 */
using System;
using Advertising.Enums;
using Advertising.Interfaces;
using UnityEngine;

namespace Advertising.AppoD
{
    public class AppodealFullscreenAdvertiseProvider : IAdvertiseProvider
    {
        private readonly int _adType;
        private readonly bool _autopreload;
        private Action<Result> _showAction;
        private Action<Result> _preloadAction;
        private AdState _currentState;

        public AppodealFullscreenAdvertiseProvider(int adType, bool autopreload)
        {
            _adType = adType;
            _autopreload = autopreload;
        }

        protected void OnShowResult(Result result)
        {
            Debug.Log($"OnStateChange result: {result}");
            // A result that arrives with no pending Show is only logged.
            if (_showAction == null) return;

            _showAction.Invoke(result);
            _showAction = null;
        }

        protected void OnStateChange(AdState result)
        {
            _currentState = result;
            Debug.Log($"OnStateChange _currentState: {_currentState}");
            if (_preloadAction == null) return;

            // Ready answers Success and every other state answers NoAdvertise. The callback is
            // then dropped, so it fires once.
            _preloadAction.Invoke(_currentState == AdState.Ready ? Result.Success : Result.NoAdvertise);
            _preloadAction = null;
        }

        public void Show(Action<Result> onShowResult)
        {
            Debug.Log($"Show: {_currentState}");
            if (_currentState != AdState.Ready)
            {
                onShowResult?.Invoke(Result.NoAdvertise);
                return;
            }

            _currentState = AdState.Idle;
            _showAction = onShowResult;
            AppodealAds.Unity.Api.Appodeal.show(_adType);
        }

        public void Preload(Action<Result> onPreloadResult)
        {
            Debug.Log($"Preload _currentState: {_currentState}");
            // These refusals come before the network check, so an autopreloading provider that is
            // offline still gets GlobalError.
            if (_autopreload || _currentState == AdState.Loading || _currentState == AdState.Ready)
            {
                onPreloadResult?.Invoke(Result.GlobalError);
                return;
            }

            if (IsNotInternetConnection())
            {
                onPreloadResult?.Invoke(Result.NoInternet);
                return;
            }

            _currentState = AdState.Loading;

            _preloadAction = onPreloadResult;
            AppodealAds.Unity.Api.Appodeal.cache(_adType);
        }

        public bool IsReady()
        {
            // Asks Appodeal directly instead of reading _currentState. IsReady can therefore be
            // true while Show still refuses because no Ready state change has arrived.
            return AppodealAds.Unity.Api.Appodeal.isLoaded(_adType);
        }

        public AdState GetState()
        {
            return _currentState;
        }

        private static bool IsNotInternetConnection()
        {
            return Application.internetReachability == NetworkReachability.NotReachable;
        }

    }
}
