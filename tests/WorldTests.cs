/*
 * Tests quest conditions, loot drawing, the builder, the wood chop effect, the UI arrow and the
 * installers' bindings. Conditions are made as ScriptableObjects, injected from the scene's
 * container and given private fields through Set by name. Each is then started with Initialize.
 * Destroy is called where a test checks that a condition stops reacting.
 */
using System.Linq;
using Construct.Model;
using DefaultNamespace;
using Example;
using Quests.Conditions;
using Survival.Drag;
using Survival.MapEvents;
using Survival.Models;
using Survival.Signals;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WorldTests : GameTest
    {
        /// <summary>
        /// Not resolved from the container. Inject fills in its dependencies after creation.
        /// </summary>
        private T Condition<T>() where T : AbstractCondition, new()
        {
            var condition = ScriptableObject.CreateInstance<T>();
            Context.Container.Inject(condition);
            return condition;
        }

        /// <summary>
        /// Builds an ingredient whose Thing carries only a uid.
        /// </summary>
        private static Ingredient Needs(string uid, int amount)
        {
            var thing = ScriptableObject.CreateInstance<Thing>();
            thing.Uid = uid;
            return new Ingredient { Thing = thing, Amount = amount };
        }

        [Fact]
        public void CollectCompletesOnceEveryAmountIsBroughtAndStopsOnDestroy()
        {
            var addItem = Resolve<AddItem>();
            var collect = Condition<Collect>().Set("_requires", new[] { Needs("Wood", 3), Needs("Rope", 1) });
            collect.Initialize();
            // Amounts add up per item: Wood 2 then 1 meets the 3 required, and only with Rope also
            // met does the condition complete.
            addItem.Fire("Wood", 2);
            addItem.Fire("Rope", 1);
            Assert.False(collect.IsComplete());
            addItem.Fire("Wood", 1);
            Assert.True(collect.IsComplete());

            var again = Condition<Collect>().Set("_requires", new[] { Needs("Wood", 2) });
            again.Initialize();
            // If Destroy left the first subscription in place, the single Wood would count twice
            // and reach the 2 required.
            again.Destroy();
            again.Initialize();
            addItem.Fire("Wood", 1);
            Assert.False(again.IsComplete());
        }

        [Fact]
        public void BuildingAndTutorialCompleteOnTheirSignals()
        {
            var building = Condition<Building>().Set("_requires", new[] { "Bonfire", "FishNet" });
            building.Initialize();
            Resolve<BuildComplete>().Fire("Bonfire");
            Assert.False(building.IsComplete());
            Resolve<BuildComplete>().Fire("FishNet");
            Assert.True(building.IsComplete());

            var tutorialManager = Resolve<Quests.TutorialManager>();
            // The tutorial manager has no saved state until TutorialDone fires. Then the
            // initialized condition completes, the destroyed one does not, and the state reads
            // done.
            Assert.Null(tutorialManager.GetJson());
            var tutorial = Condition<Quests.Conditions.Tutorial>();
            var stopped = Condition<Quests.Conditions.Tutorial>();
            tutorial.Initialize();
            stopped.Initialize();
            stopped.Destroy();
            Assert.False(tutorial.IsComplete());
            Resolve<TutorialDone>().Fire();
            Assert.True(tutorial.IsComplete());
            Assert.False(stopped.IsComplete());
            Assert.True(tutorialManager.GetJson().IsTutorialDone);
        }

        [Fact]
        public void LootDrawsDistinctEntriesWithinTheBoundsAndNeverTrash()
        {
            var counts = new System.Collections.Generic.HashSet<int>();
            // One hundred seeds must produce each common count from 1 to 3, exactly one special,
            // no repeated uid and never Trash, though Trash has five times the chance of the
            // others.
            for (var seed = 0; seed < 100; seed++)
            {
                Random.InitState(seed);
                var container = new DropContainerModel.ContainerOpened
                {
                    MinCommon = 1, MaxCommon = 3, MinSpecial = 1, MaxSpecial = 1,
                    Items = new[] { "A", "B", "C", "Trash", "S1", "S2" }
                        .Select(uid => new ItemEntry { Uid = uid, Chance = uid == "Trash" ? 5f : 1f, Special = uid.StartsWith("S") }).ToList()
                };
                var entries = container.GetEntries();
                var common = entries.Count(e => !e.Special);
                counts.Add(common);
                Assert.InRange(common, 1, 3);
                Assert.Equal(1, entries.Count(e => e.Special));
                Assert.Equal(entries.Count, entries.Select(e => e.Uid).Distinct().Count());
                Assert.DoesNotContain(entries, e => e.Uid == "Trash");
            }
            Assert.Equal(new[] { 1, 2, 3 }, counts.OrderBy(c => c));

            // More attempts than entries that are not trash: what there is, and no hang.
            var few = new DropContainerModel.ContainerOpened
            {
                MinCommon = 3, MaxCommon = 3,
                Items = new[] { "A", "Trash" }.Select(uid => new ItemEntry { Uid = uid, Chance = 1f }).ToList()
            };
            // Three common draws over a list with only A as a non-trash entry. Wait returns false
            // if the draw runs past 5 s, so a hang fails the test instead of blocking it.
            var draw = System.Threading.Tasks.Task.Run(few.GetEntries);
            Assert.True(draw.Wait(5000));
            Assert.Equal(new[] { "A" }, draw.Result.Select(e => e.Uid));
        }

        [Fact]
        public void BuilderFindsAndRemovesConstructionsAndWoodChopPlays()
        {
            var builder = Resolve<Builder>();
            var first = TutorialTests.Build("net.1", "FishNet", Vector3.zero);
            var second = TutorialTests.Build("net.2", "FishNet", Vector3.zero);
            Assert.True(builder.IsItemAlreadyBuilded("FishNet"));
            Assert.False(builder.IsItemAlreadyBuilded("Bonfire"));
            // GetFirst returns net.1. After RemoveObject by uid destroys it, net.2 is first.
            Assert.Same(first, builder.GetFirst("FishNet"));
            builder.RemoveObject("net.1");
            Assert.True(first == null);
            Assert.Same(second, builder.GetFirst("FishNet"));

            var chops = new GameObject("Chops", typeof(ParticleSystem));
            var chops2 = new GameObject("Chops2", typeof(ParticleSystem));
            chops.SetActive(false);
            chops2.SetActive(false);
            var woodChop = new GameObject("WoodChop").AddComponent<WoodChop>()
                .Set("_chops", chops.GetComponent<ParticleSystem>())
                .Set("_chops2", chops2.GetComponent<ParticleSystem>());
            // Show moves the effect to the position, activates both particle objects and plays the
            // first.
            woodChop.Show(new Vector3(1f, 0f, 2f));
            Assert.Equal(new Vector3(1f, 0f, 2f), woodChop.transform.position);
            Assert.True(chops.activeSelf && chops2.activeSelf && chops.GetComponent<ParticleSystem>().isPlaying);

            var foundation = new GameObject("Foundation") { tag = "BuildFoundation" };
            // Hiding constructions deactivates objects tagged BuildFoundation.
            woodChop.ShowConstructions(false);
            Assert.False(foundation.activeSelf);
        }

        [Fact]
        public void ArrowStandsAtItsParentsEdgeFacingItsOrientation()
        {
            var parent = (RectTransform)new GameObject("Target", typeof(RectTransform)).transform;
            parent.position = new Vector3(10f, 20f, 0f);
            parent.sizeDelta = new Vector2(4f, 6f);
            var arrow = new GameObject("Arrow", typeof(RectTransform)).AddComponent<Arrow>()
                .Set("_parent", parent)
                .Set("_orientation", Orientation.Right);
            // With the parent at (10, 20) and 4 by 6 in size, Right puts the arrow at x 10 + 4/2 =
            // 12.
            arrow.Show();
            Assert.Equal(new Vector3(12f, 20f, 0f), arrow.transform.position);

            // With refresh set, the next frame moves it for Up to y 20 + 6/2 = 23.
            arrow.Set("_orientation", Orientation.Up).Set("_refresh", true);
            Host.Frame();
            Assert.Equal(new Vector3(10f, 23f, 0f), arrow.transform.position);
        }

        [Fact]
        public void InstallersBindTheGameDataAndMakeEachWindowOnceFromItsPrefab()
        {
            // The second recipe in the bound item data is Fishingrod.
            Assert.Equal("Fishingrod", Resolve<Items>().Recipes[1].Uid);
            Assert.NotNull(Resolve<ExtendableBackpackSettings>());
            Assert.NotNull(Resolve<LocationEventsSetting>());

            // The window is made once from its prefab, hence the "(Clone)" name, and sits under
            // the HUD controller.
            var window = Resolve<NoAdvManager>();
            Assert.Same(window, Resolve<NoAdvManager>());
            Assert.Equal("NoAdvPopup(Clone)", window.name);
            Assert.Same(Object.FindObjectOfType<Acme.Gui.UIHudController>().transform, window.transform.parent);
        }
    }
}
