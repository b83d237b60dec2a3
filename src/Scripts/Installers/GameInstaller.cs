/*
 * Fills the Zenject container in four groups, each in its own override: services, window prefabs
 * handed to bind helpers, signal objects, and scene objects set in the inspector, bound as the
 * instances they are.
 */
using Acme.Analytics;
using Acme.Cloud.DataService;
using Acme.Gui.Controllers;
using Acme.Localization.Controllers;
using Acme.Signals;
using Adrvertise;
using Construct.Model;
using DefaultNamespace;
using InteractableInterface.Signals;
using LoadLevelManager.Signals;
using Markers;
using Other;
using Plugins.Extensions.CrossPromoModule.CrossPromoWindow;
using Quests;
using Quests.Signals;
using Statistics;
using Statistics.Signals;
using Stories.Signals;
using Survival.Controllers;
using Survival.GlobalMap;
using Survival.Helpers;
using Survival.Signals;
using Survival.Windows;
using UnityEngine;
using UnityEngine.Audio;

namespace Installers
{
    /// <summary>
    /// The game's installer: its managers, windows, signals and the scene's views.
    /// </summary>
    public class GameInstaller : BaseMonoInstaller
    {
        /// <summary>
        /// Set in the inspector; InstallOthers binds these very objects, so PickableSpawner's
        /// constructor, for one, receives the scene's UIHudMarkerView.
        /// </summary>
        [SerializeField] private AudioMixer _audioMixer;
        [SerializeField] private Loading _loading;
        [SerializeField] private AdvertiseSplash _splash;
        [SerializeField] private UIHudMarkerView _markerView;

        /// <summary>
        /// Window prefabs, passed to the window bind helpers in InstallWindows.
        /// </summary>
        [Header("-----Windows-----")]
        [SerializeField] private AlertAttentionPopupManager _alertPopup;
        [SerializeField] private NoAdvManager _noAdvPopup;
        [SerializeField] private CrossPromoWindowView _crossPromoWindow;

        protected override void InstallManagers()
        {
            // BindInterfacesAndSelfTo makes the one DataService resolvable both as itself and as
            // IDataService, the type TutorialManager and StatisticsManager ask for.
            Container.BindInterfacesAndSelfTo<DataService>().AsSingle();
            Container.Bind<AnalyticsManager>().AsSingle();
            Container.Bind<AnalyticsRaft>().AsSingle();
            Container.BindInterfacesAndSelfTo<AdvertiseShow>().AsSingle();
            Container.Bind<AdvertiseShow.Transitions>().AsSingle();
            Container.Bind<InterstitialController>().AsSingle();
            // AsSingle without NonLazy creates on first resolve, and StatisticsManager and
            // TutorialManager subscribe to their signals in their constructors, so they hear
            // nothing until something resolves them.
            Container.Bind<StatisticsManager>().AsSingle();
            Container.Bind<TutorialManager>().AsSingle();
            Container.Bind<PlayerManager>().AsSingle();
            Container.Bind<LocalizationManager>().AsSingle();
            Container.Bind<WindowsController>().AsSingle();
            Container.Bind<Builder>().AsSingle();
            Container.Bind<PickableSpawner>().AsSingle();
        }

        protected override void InstallWindows()
        {
            // AlertAttentionPopupManager implements IWindowArgument<string>, so it is opened
            // through Window<AlertAttentionPopupManager, string>(), which sets its message before
            // activating it.
            BindControllWindow(_alertPopup);
            BindControllWindow(_noAdvPopup);
            BindInterfaceWindow(_crossPromoWindow);
        }

        protected override void InstallSignals()
        {
            // A listener only hears Fire calls made on the same signal object, so these must stay
            // single instances shared by every listener and firer.
            Container.Bind<Pause>().AsSingle();
            Container.Bind<TestAdvSwitch>().AsSingle();
            Container.Bind<TutorialDone>().AsSingle();
            Container.Bind<TutorialStepDone>().AsSingle();
            Container.Bind<BuildComplete>().AsSingle();
            Container.Bind<AddItem>().AsSingle();
            Container.Bind<PlayerLookAt>().AsSingle();
            Container.Bind<LockInput>().AsSingle();
            Container.Bind<EventMessage>().AsSingle();
            Container.Bind<StatisticsInc>().AsSingle();
            // QuestSignals, StoriesSignals.Story and TextMessageSignals hold their signals as
            // fields, so one shared holder also shares the signals inside.
            Container.Bind<QuestSignals>().AsSingle();
            Container.Bind<StoriesSignals.Story>().AsSingle();
            Container.Bind<GlobalMapSignals>().AsSingle();
            Container.Bind<UpdateInterfaceTree>().AsSingle();
            Container.Bind<UnloadLevel>().AsSingle();
            Container.Bind<TextMessageSignals>().AsSingle();
        }

        protected override void InstallOthers()
        {
            Container.BindInstance(_audioMixer);
            Container.BindInstance(_loading);
            Container.BindInstance(_splash);
            Container.BindInstance(_markerView);
        }
    }
}
