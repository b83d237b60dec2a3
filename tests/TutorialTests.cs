/*
 * Covers the tutorial overlay and the scripted tutorial quest scenes. The constructor subscribes
 * to EventMessage and PlayerLookAt, so each test can compare the messages and camera looks it
 * triggers. Tests fire quest Awake and Done signals or step signals and place constructions with
 * Build. They then check what was spawned, removed or activated on the canvas, which signals
 * fired, and which analytics lines were logged.
 */
using System.Collections.Generic;
using System.Linq;
using Acme.Gui;
using Acme.Signals;
using Construct.Model;
using Example;
using InteractableInterface.Signals;
using Markers;
using Plugins.Extensions.CrossPromoModule;
using Plugins.Extensions.CrossPromoModule.CrossPromoWindow;
using Quests.Signals;
using Statistics;
using Statistics.Signals;
using Stories.Signals;
using Survival.Components;
using Survival.GlobalMap;
using Survival.Islands.Data;
using Survival.Signals;
using Survival.UIController;
using Survival.Views.Panels;
using Tutorial;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TutorialTests : GameTest
    {
        /// <summary>
        /// Entries read "type message", such as "Start CraftFishingrod".
        /// </summary>
        private readonly List<string> _events = new List<string>();
        /// <summary>
        /// Entries read "position time", with the position in Vector3's two-decimal form, such as
        /// "(0.00, 0.00, 0.00) 0.8".
        /// </summary>
        private readonly List<string> _looks = new List<string>();

        public TutorialTests()
        {
            Resolve<EventMessage>().Listen((message, type) => _events.Add(type + " " + message));
            Resolve<PlayerLookAt>().Listen((position, time) => _looks.Add(position + " " + time));
        }

        private QuestSignals Quests => Resolve<QuestSignals>();

        /// <summary>
        /// Searches only the canvas's direct children. Single throws if none or more than one has
        /// the name.
        /// </summary>
        private static GameObject Child(string name) =>
            Enumerable.Range(0, Canvas.childCount).Select(i => Canvas.GetChild(i).gameObject).Single(go => go.name == name);

        private static Transform Canvas => Object.FindObjectOfType<Canvas>().transform;

        /// <summary>
        /// Creates a GameObject named by the uid and gives it a ConstructionInstance with a Section
        /// of that uid and element, at the given position. WorldTests uses it too.
        /// </summary>
        internal static ConstructionInstance Build(string uid, string element, Vector3 position)
        {
            var construction = new GameObject(uid).AddComponent<ConstructionInstance>().Set(new Section { Uid = uid, Element = element });
            construction.transform.position = position;
            return construction;
        }

        [Fact]
        public void OverlayShowsEachStepUntilTheLastIsDone()
        {
            var shown = new List<string>();
            var hidden = 0;
            Resolve<TextMessageSignals>().Show.Listen(shown.Add);
            Resolve<TextMessageSignals>().Hide.Listen(() => hidden++);
            var view = Object.FindObjectOfType<UITutorialView>();
            view.Listen();
            // Starting shows the background and the Look element, puts Touch.Look last among the
            // canvas children, sends one text message and logs the start event.
            view.StartTutorial();
            Assert.True(Child("Background").activeSelf);
            Assert.True(Child("Element.Look").activeSelf);
            Assert.Equal("Touch.Look", Canvas.GetChild(Canvas.childCount - 1).name);
            Assert.Equal(new[] { "Tutorial.Look" }, shown);
            Assert.Equal(1, Logged("tutorial.event.start {\"name\":\"Look\"}"));

            var stepDone = Resolve<TutorialStepDone>();
            // A step other than the current one is ignored, and Look stays shown.
            stepDone.Fire("Move");
            Assert.True(Child("Element.Look").activeSelf);
            stepDone.Fire("Look");
            Assert.False(Child("Element.Look").activeSelf);
            Assert.True(Child("Element.Move").activeSelf);
            Assert.Equal(1, hidden);
            // Finishing Move and then Craft ends the tutorial: the background hides and IsStart
            // turns false.
            stepDone.Fire("Move");
            stepDone.Fire("Craft");
            Assert.False(Child("Background").activeSelf);
            Assert.False(UITutorialView.IsStart);
            Assert.Equal(new[] { "Tutorial.Look", "Tutorial.Move", "Tutorial.Craft" }, shown);
        }

        [Fact]
        public void OverlayDoesNotListenAfterTheFirstLaunch()
        {
            // Counting a game launch before the restart makes the overlay ignore step signals, so
            // Element.Look stays active after Look is done.
            Resolve<StatisticsInc>().Fire("player.gameLaunch");
            Restart();
            var view = Object.FindObjectOfType<UITutorialView>();
            view.Listen();
            view.StartTutorial();
            Resolve<TutorialStepDone>().Fire("Look");
            Assert.True(Child("Element.Look").activeSelf);
        }

        [Fact]
        public void SceneSpawnsTheBoxAndThatchAndClearsThemWhenDone()
        {
            Assert.Empty(GameObject.FindGameObjectsWithTag("Item"));
            var locks = new List<float>();
            var stories = new List<string>();
            Resolve<LockInput>().Listen(locks.Add);
            Resolve<StoriesSignals.Story>().Start.Listen(stories.Add);

            // Tutorial01 spawns the box, looks at the origin for 0.8 and logs the box arrow event.
            // Done destroys the box, and Unity's == then reports it as null.
            Quests.Awake.Fire("Tutorial01");
            var box = Object.FindObjectOfType<PickableComponent>();
            Assert.Equal("TutorialBox(Clone)", box.name);
            Assert.Equal(new[] { "(0.00, 0.00, 0.00) 0.8" }, _looks);
            Assert.Equal(1, Logged("tutorial.new {\"event\":\"box.arrow\"}"));
            Quests.Done.Fire("Tutorial01");
            Assert.True(box == null);

            // Tutorial08 spawns three thatch pickups, marks each on the HUD and looks at (0, 0, 2)
            // for 0.5. Input is locked for the same durations as the two looks.
            Quests.Awake.Fire("Tutorial08");
            var thatch = Object.FindObjectsOfType<PickableComponent>();
            Assert.Equal(3, thatch.Length);
            Assert.Equal(thatch.Select(t => t.transform), Resolve<UIHudMarkerView>().Targets);
            Assert.Equal("(0.00, 0.00, 2.00) 0.5", _looks.Last());
            Assert.Equal(new[] { 0.8f, 0.5f }, locks);
            // Done clears every pickup and starts Storyline001.
            Quests.Done.Fire("Tutorial08");
            Assert.Empty(Object.FindObjectsOfType<PickableComponent>());
            Assert.Equal(new[] { "Storyline001" }, stories);
        }

        [Fact]
        public void SceneMessagesFollowWhatIsBuilt()
        {
            var panel = new GameObject("Recipes", typeof(UIRecipesPanel));
            var content = new GameObject("Content", typeof(RectTransform));
            // Four recipe children give the scroll something to move to. The expected position of
            // 1 - 1/3, about 0.667, is compared to three decimals.
            for (var i = 0; i < 4; i++) new GameObject("Recipe" + i).transform.parent = content.transform;
            var scroll = panel.AddComponent<ScrollRect>();
            scroll.content = (RectTransform)content.transform;
            panel.AddComponent<ScrollToObject>().Set("_scrollRect", scroll);

            Quests.Awake.Fire("Tutorial04");
            Quests.Awake.Fire("Tutorial05");
            Quests.Awake.Fire("Tutorial07");
            // Tutorial39 asks for a FishNet while none is built. Once a rain catcher and a net
            // exist, Tutorial40 and the second Tutorial39 start FillBottle and CookFish instead.
            // One StartSwim(2, 3) both starts the second anchor and finishes the third.
            Quests.Awake.Fire("Tutorial39");
            Build("rain.1", "RainCatcher", Vector3.zero);
            Build("net.1", "FishNet", Vector3.zero);
            Quests.Awake.Fire("Tutorial40");
            Quests.Awake.Fire("Tutorial39");
            Quests.Done.Fire("Tutorial39");
            Quests.Done.Fire("Tutorial40");
            Quests.Awake.Fire("Tutorial45_Swim");
            Resolve<GlobalMapSignals>().StartSwim.Fire(2, 3);

            Assert.Equal(1f - 1f / 3f, scroll.verticalNormalizedPosition, 3);
            Assert.Equal(new[] { "Start CraftFishingrod", "Start CraftBonfire", "Start CraftRainCatcher", "Start CraftFishNet",
                "Start FillBottle", "Start CookFish", "Finish CookFish", "Finish FillBottle", "Start Anchor.Swim.2",
                "Finish Anchor.Swim.3" }, _events);

            // After the level unloads, further quest and swim signals add no messages, and the
            // count stays at 10.
            Resolve<LoadLevelManager.Signals.UnloadLevel>().Fire();
            Quests.Awake.Fire("Tutorial05");
            Quests.Done.Fire("Tutorial39");
            Resolve<GlobalMapSignals>().StartSwim.Fire(2, 3);
            Assert.Equal(10, _events.Count);
        }

        [Fact]
        public void SceneFocusesStationsIslandAndRemovesTheBoat()
        {
            var boat = Build("boat.1", "Boat", Vector3.zero);
            boat.gameObject.AddComponent<BoatView>();
            // Tutorial33 destroys the built boat that carries a BoatView.
            Quests.Awake.Fire("Tutorial33");
            Assert.True(boat == null);

            Build("net.1", "FishNet", new Vector3(1f, 2f, 3f));
            Quests.Awake.Fire("Tutorial41");
            // The look target is the net lifted 0.8 in y, from 2 to 2.80, held for 0.8.
            Assert.Equal("(1.00, 2.80, 3.00) 0.8", _looks.Last());

            Quests.Awake.Fire("Tutorial42");
            var statistics = Resolve<StatisticsManager>();
            // Tutorial42 records one statistic per frame: the bottle take on the first frame and
            // the upgradable exit on the second.
            Host.Frame();
            Assert.Equal(1, statistics.Get("RainCatcher.Take.Bottle1"));
            Host.Frame();
            Assert.Equal(1, statistics.Get("interface.craftupgradable.exit"));

            var treeUpdates = 0;
            Resolve<UpdateInterfaceTree>().Listen(() => treeUpdates++);
            new GameObject("Island", typeof(IslandGameObject)).transform.position = new Vector3(5f, 0f, 5f);
            Quests.Awake.Fire("Tutorial35_NewIsland");
            // The tree update comes between 0.4 s and 0.6 s after the island quest wakes, with a
            // look at the island's position.
            Host.Run(0.4f);
            Assert.Equal(0, treeUpdates);
            Host.Run(0.2f);
            Assert.Equal(1, treeUpdates);
            Assert.Equal("(5.00, 0.00, 5.00) 0.8", _looks.Last());
            Assert.Equal(1, Logged("tutorial.new {\"event\":\"island.focus\"}"));
        }

        [Fact]
        public void CrossPromoWindowIsMadeOnceAndCallsItsListeners()
        {
            // Resolving twice returns the one window, parented under the HUD interface.
            var window = Resolve<CrossPromoWindowView>();
            Assert.Same(window, Resolve<CrossPromoWindowView>());
            Assert.Same(Object.FindObjectOfType<UIHudInterface>().transform, window.transform.parent);
            window.gameObject.SetActive(true);
            window.SetImage(1);
            Assert.Same(CrossPromoManager.Instance.GetPicture(1), window.GetComponent<Image>().sprite);
            Assert.Equal("App1", window.GetComponent<Image>().sprite.name);
            Assert.Equal(1, Logged("App random index selected=1"));

            int closed = 0, ok = 0;
            // Button 0 and Escape both close, and button 1 confirms, so the pair is (2, 1). After
            // Unlisten the buttons change nothing.
            window.Listen(() => closed++, () => ok++);
            var buttons = window.GetComponentsInChildren<Button>();
            buttons[0].onClick.Invoke();
            buttons[1].onClick.Invoke();
            Host.PressKey(KeyCode.Escape);
            Host.Frame();
            Assert.Equal((2, 1), (closed, ok));

            window.Unlisten();
            buttons[0].onClick.Invoke();
            buttons[1].onClick.Invoke();
            Assert.Equal((2, 1), (closed, ok));
        }
    }
}
