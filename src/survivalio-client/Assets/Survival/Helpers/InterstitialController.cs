/*
 * Tracks when interstitial ads may show, using a tutorial-done flag, a time mark and a step
 * counter, and shows one through AdvertiseShow. The flag starts from the TutorialManager's saved
 * JSON and is later set by the TutorialDone signal.
 */
using Acme.Cloud.DataService.Interfaces;
using Adrvertise;
using DefaultNamespace;
using Quests;
using Statistics.Signals;
using UnityEngine;

namespace Survival.Helpers {
	public class InterstitialController {
		/// <summary>
		/// Seconds added to Time.time to set the next ad time.
		/// </summary>
		private const float TIME_TO_NEXT_ADV = 180.0f;

		private const int STEPS_TO_NEXT_ADV = 3;

		private readonly Survival.Signals.TutorialDone _tutorialDone;

		private readonly Survival.Controllers.PlayerManager _playerManager;

		private readonly AdvertiseShow _advertise;

		private readonly Statistics.StatisticsManager _statistics;

		private readonly TutorialManager _tutorialManager;

		private readonly IDataService _dataService;

		private readonly StatisticsInc _statisticsInc;

		private bool _tutorDone;

		private float _time;

		private int _step;

		private int _showCount;

		private int _currestStartGame;

		public InterstitialController(Survival.Signals.TutorialDone tutorialDone, Survival.Controllers.PlayerManager playerManager,
			AdvertiseShow advertise, Statistics.StatisticsManager statistics, IDataService dataService, TutorialManager tutorialManager, StatisticsInc statisticsInc) {
			_tutorialDone = tutorialDone;
			_playerManager = playerManager;
			_advertise = advertise;
			_statistics = statistics;
			_dataService = dataService;
			_statisticsInc = statisticsInc;
			_tutorialManager = tutorialManager;
			// With no tutorial JSON, the tutorial counts as not done until the signal arrives.
			if (_tutorialManager.GetJson() != null) {
				_tutorDone = _tutorialManager.GetJson().IsTutorialDone;
			} else {
				_tutorDone = false;
			}

			_tutorialDone.Listen(OnTutorDone);
			InitParameters();
			// This overrides the time mark from InitParameters, so _time starts at 0 and only
			// _step keeps its value.
			_time = 0.0f;
		}

		public void Show() {
			// Requests an interstitial with an empty placement and no callback.
			_advertise.ShowInterstitial(string.Empty, null);
		}

		private void InitParameters() {
			// E.g. at Time.time 10 this gives 190.
			_time = Time.time + TIME_TO_NEXT_ADV;
			_step = 0;
		}

		private void OnTutorDone() {
			_tutorDone = true;
		}
	}
}
