/*
 * Runs a linear sequence of UI tutorial steps on a first launch. Awake sets the static IsStart
 * flag only when no earlier game launch is recorded. Listen subscribes Next to TutorialStepDone
 * once, and StartTutorial shows the background and the current element. Each step-done signal
 * whose uid matches the current element hides it and shows the next one. After the last element,
 * the flag is cleared, Next is unsubscribed and the background is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using Acme.Analytics;
using Acme.Helpers;
using Adrvertise;
using Acme.Localization.Controllers;
using Acme.Signals;
using Statistics;
using Stories.Signals;
using Survival.Signals;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Tutorial
{
    public class UITutorialView : MonoBehaviour
    {
        [SerializeField]
        private UITutorialElement[] _tutorial;

        [SerializeField]
        private Image _background;

        [Inject]
        private StatisticsManager _statistics;

        [Inject]
        private TutorialStepDone _stepDone;

        [Inject]
        private AnalyticsManager _analytics;

        [Inject]
        private TextMessageSignals _textMessage;

        [Inject]
        private LocalizationManager _localization;

        [Inject]
        private AnalyticsRaft _analyticsRaft;

        private UITutorialElement _currentElement;
        private int _currentIndex;
        private bool _listen;

        /// <summary>
        /// Static, so it is shared by all instances and readable without a reference to this view.
        /// </summary>
        public static bool IsStart { get; private set; }

        private void Awake()
        {
            // Either a positive per-save launch count or an existing global entry marks the game
            // as already launched, which keeps the tutorial off.
            if (_statistics.Get("player.gameLaunch") > 0 || _statistics.GetGlobalEntry("player.gameLaunch") != null)
            {
                IsStart = false;
            }
            else
            {
                IsStart = true;
            }
        }

        private IEnumerator TestStart()
        {
            yield return new WaitForSecondsRealtime(0.5f);
            _stepDone.Fire("Look");
        }

        private void Start()
        {
            transform.SetAsLastSibling();
        }

        public void Listen()
        {
            // _listen prevents a second subscription. Subscribing happens only for a fresh
            // tutorial that has not advanced past its first element.
            if (!_listen && IsStart && _currentIndex == 0)
            {
                _stepDone.Listen(Next);
                _listen = true;
            }
        }

        public void StartTutorial()
        {
            _analyticsRaft.OnTutorialEvent("move.left.side");
            _background.Activate();
            StartTutorial(_currentIndex);
        }

        private void Next(string uid)
        {
            // Signals for any other uid are ignored, so steps finished out of order do not advance
            // the sequence.
            if (_currentElement.Uid == uid)
            {
                _currentElement.Deactivate();
                _analytics.Event("tutorial.event.start", new Dictionary<string, object> {{"name", _currentElement.Uid}});
                _analyticsRaft.OnTutorialEvent("move.right.side");
                // Clearing the current element is required before the next call, because
                // StartTutorial(int) returns early while an element is still active.
                _currentElement = null;
                _textMessage.Hide.Fire();

                StartTutorial(++_currentIndex);
            }
        }

        private void StartTutorial(int index)
        {
            // With three elements, finishing index 2 calls StartTutorial(3), which ends the
            // tutorial here.
            if (index >= _tutorial.Length)
            {
                IsStart = false;
                _stepDone.Unlisten(Next);
                _background.Deactivate();
                return;
            }

            // Blocks a second element from being shown while one is active, for example when the
            // public StartTutorial is called twice.
            if (_currentElement != null)
            {
                return;
            }

            _currentElement = _tutorial[index];
            _currentElement.Activate();
            // The message key is "Tutorial." plus the uid; a uid of "Look" shows "Tutorial.Look".
            _textMessage.Show.Fire("Tutorial." + _currentElement.Uid);
            _analytics.Event("tutorial.event.start", new Dictionary<string, object> { { "name", _currentElement.Uid } });
        }
    }
}
