/*
 * Stages the scene for each tutorial quest: it spawns pickable props, turns the camera toward
 * targets while briefly locking input, fires start and finish event messages, and fires statistics
 * increments. Awake subscribes handlers to quest start, quest done, global-map swim start and
 * level unload, and it removes objects tagged "Item". OnQuestStart and OnQuestDone pick a step
 * method by quest id. The _go field holds the prop spawned for Tutorial01 or Tutorial08, and it is
 * destroyed when either quest is done. Dispose removes every subscription made in Awake once the
 * level unloads.
 */
using System.Collections;
using System.Collections.Generic;
using Acme.Analytics;
using Adrvertise;
using Construct.Model;
using DG.Tweening;
using InteractableInterface.Signals;
using LoadLevelManager.Signals;
using Markers;
using Quests.Signals;
using Statistics.Signals;
using Stories.Signals;
using Survival.Components;
using Survival.Controllers;
using Survival.GlobalMap;
using Survival.Islands.Data;
using Survival.UIController;
using Survival.Views.Panels;
using Survival.Windows;
using Survival.Signals;
using Things.Models;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Tutorial
{
    public class TutorialScene : MonoBehaviour
    {
        [SerializeField]
        private GameObject _tutorialBox;

        [SerializeField]
        private GameObject _tutorialThachGroup;

        [Inject]
        private AnalyticsManager _analyticsManager;

        [Inject]
        private UnloadLevel _unloadLevel;

        [Inject]
        private QuestSignals _questSignals;

        [Inject]
        private PlayerLookAt _playerLookAt;

        [Inject]
        private LockInput _lockInput;

        [Inject]
        private EventMessage _eventMessage;

        [Inject]
        private DiContainer _di;

        [Inject]
        private Builder _builder;

        [Inject]
        private Items _items;

        [Inject]
        private UIHudMarkerView _markerView;

        [Inject]
        private UpdateInterfaceTree _updateTree;

        [Inject]
        private PickableSpawner _pickableSpawner;

        [Inject]
        private StoriesSignals.Story _storySignals;

        [Inject]
        private StatisticsInc _statisticsInc;

        [Inject]
        private AnalyticsRaft _analyticsRaft;

        [Inject]
        private GlobalMapSignals _mapSignals;

        /// <summary>
        /// Holds a single reference, so only the most recently spawned tutorial prop is tracked for
        /// ClearScene.
        /// </summary>
        private GameObject _go;

        private void Awake()
        {
            // Registering Dispose here lets the three listeners below be removed when the level
            // unloads; without it they would stay subscribed to the signals.
            _unloadLevel.Listen(Dispose);

            _questSignals.Awake.Listen(OnQuestStart);
            _questSignals.Done.Listen(OnQuestDone);

            _mapSignals.StartSwim.Listen(OnStartSwim);

            //clear scene
            var items = GameObject.FindGameObjectsWithTag("Item");
            // This sweep runs in Awake, before any quest handler can spawn a prop, so props
            // created later by OnTutorial01 or OnTutorial08 are not removed here.
            foreach (var item in items)
            {
                Destroy(item);
            }
        }

        private void OnStartSwim(int from, int to)
        {
            // The event name comes from the destination index; for example, swimming to island 2
            // fires "Anchor.Swim.2" as Finish, matching the Start that OnTutorial45 fires.
            _eventMessage.Fire($"Anchor.Swim.{to}", EventMessageType.Finish);
        }

        private void OnQuestStart(string quest)
        {
            // Quest ids not listed here are ignored, so a quest with no scene staging needs no
            // case.
            switch (quest)
            {
                case "Tutorial01":
                    OnTutorial01();
                    break;
                case "Tutorial04":
                    OnTutorial04();
                    break;
                case "Tutorial05":
                    OnTutorial05();
                    break;
                case "Tutorial08":
                    OnTutorial08();
                    break;
                case "Tutorial07":
                    OnTutorial07();
                    break;
                case "Tutorial35_NewIsland":
                    OnTutorial35();
                    break;
                case "Tutorial33":
                    DestroyBoat();
                    break;
                case "Tutorial39":
                    OnTutorial39();
                    break;
                case "Tutorial40":
                    OnTutorial40();
                    break;
                case "Tutorial41":
                    // Calling OnTutorial41() here only creates the iterator; its body runs only if
                    // OnStartStatusQuest passes it to StartCoroutine.
                    OnStartStatusQuest("FishNet", OnTutorial41());
                    break;
                case "Tutorial42":
                    OnStartStatusQuest("RainCatcher", OnTutorial42());
                    break;
                case "Tutorial45_Swim":
                    OnTutorial45();
                    break;
            }
        }

        /// <summary>
        /// If the station already exists, the camera turns toward it; otherwise the coroutine runs
        /// and fires the statistics increments that the quest counts.
        /// </summary>
        private void OnStartStatusQuest(string stationName, IEnumerator coroutine)
        {
            if(_builder.IsItemAlreadyBuilded(stationName))
            {
                var item = _builder.GetFirst(stationName);
                // The implicit Unity bool check skips a null or destroyed object, so the camera
                // turn is simply dropped in that case.
                if (item)
                {
                    // The look target sits 0.8 units above the station's pivot; a station at (2,
                    // 0, 5) gives (2, 0.8, 5). Unlike the other look-at calls, this one does not
                    // lock input.
                    var position = new Vector3(
                        item.transform.position.x, 
                        item.transform.position.y + 0.8f,
                        item.transform.position.z);
                    _playerLookAt.Fire(position, 0.8f);
                }

            }
            else
            {
                StartCoroutine(coroutine);
            }
        }

        private void OnQuestDone(string obj)
        {
            switch (obj)
            {
                case "Tutorial01":
                    ClearScene();
                    break;
                // Finishing Tutorial08 both removes the spawned group and starts the story through
                // OnEndTutorial42.
                case "Tutorial08":
                    ClearScene();
                    OnEndTutorial42();
                    break;
                case "Tutorial39":
                    OnEndTutorial39();
                    break;
                case "Tutorial40":
                    OnEndTutorial40();
                    break;
            }
        }

        private void OnEndTutorial39()
        {
            _eventMessage.Fire("CookFish", EventMessageType.Finish);
        }

        private void OnTutorial45()
        {
            _eventMessage.Fire("Anchor.Swim.2", EventMessageType.Start);
        }

        private void OnEndTutorial40()
        {
            _eventMessage.Fire("FillBottle", EventMessageType.Finish);
        }

        private void OnTutorial04()
        {
            _eventMessage.Fire("CraftFishingrod", EventMessageType.Start);

            // FindObjectOfType returns null when no panel exists, and an inactive panel is also
            // skipped, so the scroll only happens while the recipes panel is open.
            var recipesPanel = FindObjectOfType<UIRecipesPanel>();
            if (recipesPanel && recipesPanel.gameObject.activeInHierarchy)
            {
                var mover = recipesPanel.GetComponent<ScrollToObject>();
                mover.MoveToObject(_items.Recipes.FindIndex(r => r.Uid == "Fishingrod"));
            }
        }

        private void OnEndTutorial42()
        {
            ShowStory();
        }

        private void ShowStory()
        {
            _storySignals.Start.Fire("Storyline001");
        }


        private void OnTutorial01()
        {
            // Instantiate bypasses the Zenject container, so the component's [Inject] fields are
            // filled by the explicit Inject call that follows.
            _go = Instantiate(_tutorialBox);
            var item = _go.GetComponent<PickableComponent>();
            _di.Inject(item);

            var lookAtTime = 0.8f;
            // The input lock and the camera turn receive the same 0.8 duration.
            _lockInput.Fire(lookAtTime);
            _playerLookAt.Fire(_go.transform.position, lookAtTime);
            _analyticsRaft.OnTutorialEvent("box.arrow");
        }

        private void OnTutorial07()
        {
            // The next step depends on world state: with a RainCatcher already built the player
            // goes straight to filling the bottle. OnTutorial40 reuses this choice.
            if (_builder.IsItemAlreadyBuilded("RainCatcher"))
            {
                _eventMessage.Fire("FillBottle", EventMessageType.Start);
            }
            else
            {
                _eventMessage.Fire("CraftRainCatcher", EventMessageType.Start);
            }
        }

        private void OnTutorial39()
        {
            if (_builder.IsItemAlreadyBuilded("FishNet"))
            {
                _eventMessage.Fire("CookFish", EventMessageType.Start);
            }
            else
            {
                _eventMessage.Fire("CraftFishNet", EventMessageType.Start);
            }
        }

        private void OnTutorial40()
        {
            OnTutorial07();
        }

        private IEnumerator OnTutorial41()
        {
            // Each yield return null waits one frame, so the two increments fire on separate
            // frames after the coroutine starts, not in the frame the quest started.
            yield return null;
            _statisticsInc.Fire("FishNet.Take.Fish1");
            yield return null;
            _statisticsInc.Fire("interface.craftupgradable.exit");
        }

        private IEnumerator OnTutorial42()
        {
            yield return null;
            _statisticsInc.Fire("RainCatcher.Take.Bottle1");
            yield return null;
            _statisticsInc.Fire("interface.craftupgradable.exit");
        }

        private void OnTutorial05()
        {
            _eventMessage.Fire("CraftBonfire", EventMessageType.Start);
        }

        private void OnTutorial08()
        {
            _go = Instantiate(_tutorialThachGroup);
            // The group is rotated to face the same way as this scene object, so its layout is
            // relative to it.
            _go.transform.forward = transform.forward;
            var items = _go.GetComponentsInChildren<PickableComponent>();
            // Every pickable in the group is injected and gets a HUD marker before the loop below
            // chooses a look target.
            foreach (var pickableComponent in items)
            {
                _di.Inject(pickableComponent);
                _pickableSpawner.CreateMarker(pickableComponent);
            }

            // The pickables are checked in child order. The camera turns to the first one whose
            // ray from this object hits nothing tagged "Build", and then the loop stops. If every
            // ray is blocked, there is no camera turn and no input lock.
            foreach (var pickableComponent in items)
            {
                var direction = pickableComponent.transform.position - transform.position;
                var ray = new Ray(transform.position, direction);
                var hits = Physics.RaycastAll(ray);

                bool found = true;
                foreach (var raycastHit in hits)
                {
                    if (raycastHit.transform.CompareTag("Build"))
                    {
                        found = false;
                        break;
                    }
                }
                if (found)
                {
                    // This turn uses 0.5 s, shorter than the 0.8 s used by the other camera turns.
                    var shootTime = 0.5f;
                    _lockInput.Fire(shootTime);
                    _playerLookAt.Fire(pickableComponent.transform.position, shootTime);
                    break;
                }
            }
        }

        private void OnTutorial35()
        {
            _eventMessage.Fire("Tutorial35_NewIsland", EventMessageType.Start);

            // The island is looked up 0.5 s after the event fires, inside the DOTween callback. If
            // none is found then, the callback returns early, and the camera turn, tree update and
            // analytics event are all skipped.
            DOVirtual.DelayedCall(0.5f, () =>
                {
                    var island = FindObjectOfType<IslandGameObject>();
                    if (island == null)
                    {
                        return;
                    }

                    var lookAtTime = 0.8f;
                    _lockInput.Fire(lookAtTime);
                    _playerLookAt.Fire(island.transform.position, lookAtTime);
                _updateTree.Fire();
                _analyticsRaft.OnTutorialEvent("island.focus");
            });
        }

        private void ClearScene()
        {
            Destroy(_go);
            // Clearing the field stops a later ClearScene call from pointing at the destroyed
            // prop.
            _go = null;
        }

        private void DestroyBoat()
        {
            // If no BoatView is in the scene this does nothing; otherwise the boat is removed
            // through the builder using the ConstructionInstance uid on the same object.
            var boat = FindObjectOfType<BoatView>();
            if (boat == null)
            {
                return;
            }

            var uid = boat.GetComponent<ConstructionInstance>().Uid;
            _builder.RemoveObject(uid);
        }

        /// <summary>
        /// Each Unlisten mirrors a Listen in Awake, including the unload listener itself, so a
        /// second unload does not call this again.
        /// </summary>
        private void Dispose()
        {
            _unloadLevel.Unlisten(Dispose);
            _questSignals.Awake.Unlisten(OnQuestStart);
            _questSignals.Done.Unlisten(OnQuestDone);
            _mapSignals.StartSwim.Unlisten(OnStartSwim);
        }
    }
}
