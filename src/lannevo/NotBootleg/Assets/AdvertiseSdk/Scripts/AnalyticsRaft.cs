/*
 * Turns game actions into named analytics events sent through AnalyticsManager, with string-keyed
 * properties. Counters that must outlive a session live in IDataService under the SAVE_* keys and
 * are saved right after each change. These are the island count, die count, video and coin totals,
 * first-play timestamp and the list of once-only events already sent. The constructor loads the
 * sent list and island count first, so later calls see earlier sessions' state.
 */
using System.Collections.Generic;
using Acme.Analytics;
using Acme.Cloud.DataService.Interfaces;
using UnityEngine;

namespace Adrvertise {
	public class AnalyticsRaft {
		/// <summary>
		/// Storage keys; each is passed to the data service for reading, writing and existence
		/// checks.
		/// </summary>
		private const string SAVE_EVENTS = "save.last.events";

		private const string SAVE_ISLANDS = "save.visited.islands";

		private const string SAVE_TUTORIAL_DEATH = "save.tutorial.death";

		private const string SAVE_SHOW_VIDEO = "save.show.video.5";

		private const string SAVE_TIME_IN_GAME = "save.time.in.game";

		private const string SAVE_SPENT_COINS = "save.spent.coins.20";

		private readonly AnalyticsManager _analyticsManager;

		private readonly IDataService _dataService;

		/// <summary>
		/// Number of islands returned from, loaded at construction and raised only by
		/// OnIslandGoBack.
		/// </summary>
		private int _visitedIslands;

		/// <summary>
		/// Events already sent that must never be sent twice; persisted as a whole by SaveEvents.
		/// </summary>
		private LastEvents _lastSendEvents = new LastEvents();

		public AnalyticsRaft(AnalyticsManager analyticsManager, IDataService dataService) {
			_analyticsManager = analyticsManager;
			_dataService = dataService;
			LoadEvents();
			LoadIslands();
		}

		/// <summary>Travel events</summary>
		public void OnIslandStart() {
			// Reports the island about to be visited, e.g. 2 stored visits give "3", nested under
			// a "count" key.
			Dictionary<string, object> propertyBag = GetDictionary("travel.count", (_visitedIslands + 1).ToString());
			_analyticsManager.Event("game.island.travel", new Dictionary<string, object>() {
				{"count", propertyBag}
			});
		}

		public void OnIslandComplete() {
			_analyticsManager.Event("game.island.travel", GetDictionary("complete", string.Empty));
		}

		public void OnIslandSpeedup(string type) {
			_analyticsManager.Event("game.island.travel", GetDictionary("speedup", type));
		}

		public void OnIslandDie() {
			int deads = 0;
			// The count starts at 0 when nothing is stored yet, so the first death reports "1".
			if (_dataService.Has(SAVE_TUTORIAL_DEATH)) {
				deads = _dataService.GetInt(SAVE_TUTORIAL_DEATH);
			}

			deads++;
			_analyticsManager.Event("game.island.travel", GetDictionary("die", deads.ToString()));
			// The new total is saved after the event, so every call reports a value one higher
			// than the previous.
			_dataService.SetInt(SAVE_TUTORIAL_DEATH, deads);
			_dataService.Save();
		}

		public void OnIslandGoBack() {
			_analyticsManager.Event("game.island.travel", GetDictionary("goback", string.Empty));
			// The visit counter grows on return, not on start, so OnIslandStart reports the next
			// island.
			_visitedIslands++;
			SaveIslands();
		}

		public void OnDeathInTutorial() {
			_analyticsManager.Event("island.spider.die");
		}

		/// <summary>Craft</summary>
		public void OnCraftBuilding(string buildingName) {
			_analyticsManager.Event("game.craft.building", GetDictionary("building", buildingName));
		}

		public void OnStudyRecipe(string recipeName) {
			_analyticsManager.Event("game.craft.research", GetDictionary("recipe", recipeName));
		}

		public void OnBuildingUpgrade(string buildingName, int level) {
			// The building name is the property key and the level its value, e.g. ("Raft", 3)
			// gives {Raft: "level3"}.
			_analyticsManager.Event("game.craft.upgrade", GetDictionary(buildingName, "level" + level));
		}

		public void OnBuildingExtendCells(string buildingName, int count) {
			_analyticsManager.Event("game.craft.process", GetDictionary(buildingName, "count" + count));
		}

		/// <summary>Tutorial</summary>
		public void OnTutorialEvent(string name) {
			// Once-only: a name already in the sent list is dropped, across sessions too since the
			// list is saved.
			if (IsAlreadySend(name)) {
				return;
			}

			_analyticsManager.Event("tutorial.new", GetDictionary("event", name));
			// The name is recorded and persisted only after the event is sent.
			_lastSendEvents.LastSendEvents.Add(name);
			SaveEvents();
		}

		/// <summary>Tutorial steps</summary>
		public void OnTutorialStep(string step) {
			// Step ids map to tutorial event names; any step not listed leaves this empty and
			// nothing is sent.
			string eventName = string.Empty;
			switch (step) {
			case "39.02":
				eventName = "net.dev.craft.button";
				break;
			case "39.03":
				eventName = "net.dev.select.building";
				break;
			case "39.04":
				eventName = "net.dev.build.button";
				break;
			case "39.05":
				eventName = "net.dev.interface.close";
				break;
			case "39.07":
				eventName = "net.dev.install.done";
				break;
			case "39.08":
				eventName = "net.fish.open";
				break;
			case "39.09":
				eventName = "net.fish.select";
				break;
			case "39.10":
				eventName = "net.fish.start";
				break;
			case "39.11":
				eventName = "net.fish.close";
				break;
			case "40.02":
				eventName = "rain.dev.craft.button";
				break;
			case "40.03":
				eventName = "rain.dev.select.building";
				break;
			case "40.04":
				eventName = "rain.dev.build.button";
				break;
			case "40.05":
				eventName = "rain.dev.interface.close";
				break;
			case "40.07":
				eventName = "rain.dev.install.done";
				break;
			case "40.08":
				eventName = "rain.bottle.open";
				break;
			case "40.09":
				eventName = "rain.bottle.select";
				break;
			case "40.10":
				eventName = "rain.bottle.start";
				break;
			case "40.11":
				eventName = "rain.bottle.close";
				break;
			case "33.02":
				eventName = "boat.dev.craft.button";
				break;
			case "33.03":
				eventName = "boat.dev.select.building";
				break;
			case "33.04":
				eventName = "boat.dev.build.button";
				break;
			case "33.05":
				eventName = "boat.dev.interface.close";
				break;
			case "33.06":
				eventName = "boat.dev.install.done";
				break;
			case "35_NewIsland.02":
				eventName = "island.menu.open";
				break;
			case "35_NewIsland.03":
				eventName = "island.menu.start";
				break;
			case "36_IslandZombie.03":
				eventName = "island.fight.click";
				break;
			case "41.02":
				eventName = "raft.net.click";
				break;
			case "41.03":
				eventName = "raft.net.collect";
				break;
			case "42.02":
				eventName = "raft.rain.click";
				break;
			case "42.03":
				eventName = "raft.rain.collect";
				break;
			}

			if (eventName == string.Empty) {
				return;
			}

			// Goes through OnTutorialEvent, so each mapped step is reported at most once.
			OnTutorialEvent(eventName);
		}

		public void OnDublonSubstract(string placement) {
			_analyticsManager.Event("ad.coins.spend", GetDictionary("placement", placement));
		}

		public void OnDublonAdd(string placement) {
			// Null or empty placements send nothing.
			if (string.IsNullOrEmpty(placement)) {
				return;
			}

			_analyticsManager.Event("ad.coins.get", GetDictionary("placement", placement));
		}

		public void OpenSpecialOffer() {
			_analyticsManager.Event("ab.show.windows");
		}

		public void CloseSpecialOffer() {
			_analyticsManager.Event("ab.push.close");
		}

		public void ClickOnPurchseInSpecialOffer() {
			_analyticsManager.Event("ab.push.purchase");
		}

		public void PlaceButtonSpecialOffer(int place) {
			// 0 means the upper button; any other value counts as the lower one.
			string placeName = place == 0 ? "button_up" : "button_down";
			_analyticsManager.Event("ab.test", GetDictionary("group", placeName));
		}

		public void ShowVideo5() {
			// Once the event is sent the counter stops growing, because this early return skips
			// it.
			if (IsAlreadySend("tracking_ad_vast_count_5")) {
				return;
			}

			int count = 0;
			if (_dataService.Has(SAVE_SHOW_VIDEO)) {
				count = _dataService.GetInt(SAVE_SHOW_VIDEO);
			}


			count++;
			_dataService.SetInt(SAVE_SHOW_VIDEO, count);
			_dataService.Save();
			// Fires only on exactly the fifth counted video, then marks it sent.
			if (count == 5) {
				_analyticsManager.Event("tracking_ad_vast_count_5");
				_lastSendEvents.LastSendEvents.Add("tracking_ad_vast_count_5");
				SaveEvents();
			}
		}

		public void UpLevel5() {
			if (IsAlreadySend("tracking_level_up_5")) {
				return;
			}

			_analyticsManager.Event("tracking_level_up_5");
			_lastSendEvents.LastSendEvents.Add("tracking_level_up_5");
			SaveEvents();
		}

		public void TutorialEnd() {
			_analyticsManager.Event("tracking_tutorial_complete");
		}

		public void PlayerInGame72Hour() {
			if (IsAlreadySend("tracking_retention_3")) {
				return;
			}

			// The first call only stores the current ticks as the start time; no event can fire on
			// that call.
			if (!_dataService.Has(SAVE_TIME_IN_GAME)) {
				_dataService.SetLong(SAVE_TIME_IN_GAME, System.DateTime.Now.Ticks);
				_dataService.Save();
			} else {
				var ticks = System.DateTime.Now.Ticks;
				var ticksFirstGame = _dataService.GetLong(SAVE_TIME_IN_GAME);
				var deltaTicks = ticks - ticksFirstGame;
				var timeStart = (new System.DateTime()).AddTicks(_dataService.GetLong(SAVE_TIME_IN_GAME));
				Debug.Log("[Raft] now day, hour=" + System.DateTime.Now.Day + ", " + System.DateTime.Now.Hour);
				Debug.Log("[Raft] saved day, hour=" + timeStart.Day + ", " + timeStart.Hour);
				Debug.Log("[Raft] tick in game=" + deltaTicks);
				// Whole hours by integer division, e.g. 71 h 59 min gives 71 and does not fire; 72
				// h or more does.
				long s = deltaTicks / System.TimeSpan.TicksPerSecond;
				long m = s / 60;
				long hours = m / 60;
				Debug.Log("[Raft] hours in game=" + hours);
				if (hours >= 72) {
					_analyticsManager.Event("tracking_retention_3");
					_lastSendEvents.LastSendEvents.Add("tracking_retention_3");
					SaveEvents();
				}
			}
		}

		public void PlayerSpend20Coins(int coins) {
			if (IsAlreadySend("tracking_ad_coins_spent_20")) {
				return;
			}

			int count = 0;
			if (_dataService.Has(SAVE_SPENT_COINS)) {
				count = _dataService.GetInt(SAVE_SPENT_COINS);
			}

			// Totals add up across calls, e.g. 12 then 9 coins give 21 and fire the event.
			count = count + coins;
			_dataService.SetInt(SAVE_SPENT_COINS, count);
			_dataService.Save();
			// A single call with 20 or more fires at once, then it is marked sent.
			if (count >= 20) {
				_analyticsManager.Event("tracking_ad_coins_spent_20");
				_lastSendEvents.LastSendEvents.Add("tracking_ad_coins_spent_20");
				SaveEvents();
			}
		}

		public void OpenLocation(int count) {
			Dictionary<string, object> propertyBag = GetDictionary("anchor.count", count.ToString());
			// The anchor count is nested under "count", like the island start event.
			_analyticsManager.Event("game.island.anchor.", new Dictionary<string, object>() {
				{"count", propertyBag}
			});
		}

		#region Private

		private bool IsAlreadySend(string eventName) {
			// Linear search of the sent list by exact string match.
			return _lastSendEvents.LastSendEvents.FindIndex((x) => { return x.Equals(eventName); }) != -1;
		}

		/// <summary>
		/// Builds a one-entry property bag for Event.
		/// </summary>
		private Dictionary<string, object> GetDictionary(string key, string value) {
			return new Dictionary<string, object> {
				{key, value}
			};
		}

		private void SaveEvents() {
			_dataService.SetObject<LastEvents>(SAVE_EVENTS, _lastSendEvents);
			_dataService.Save();
		}

		private void LoadEvents() {
			if (_dataService.Has(SAVE_EVENTS)) {
				// A stored but unreadable value can come back null; the check below then falls
				// back to an empty list.
				_lastSendEvents = _dataService.GetObject<LastEvents>(SAVE_EVENTS);
			}

			if (_lastSendEvents == null) {
				_lastSendEvents = new LastEvents();
			}
		}

		private void LoadIslands() {
			if (_dataService.Has(SAVE_ISLANDS)) {
				_visitedIslands = _dataService.GetInt(SAVE_ISLANDS);
			}
		}

		private void SaveIslands() {
			_dataService.SetInt(SAVE_ISLANDS, _visitedIslands);
			_dataService.Save();
		}

		#endregion


		#region Embedded

		[System.Serializable]
		private class LastEvents {
			public List<string> LastSendEvents = new List<string>();
		}


		#endregion
	}
}
