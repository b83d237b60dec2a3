/*
 * When TutorialDone fires, stores a TutorialJson marked done under save.tutorial and saves at
 * once; GetJson reads it back, giving TutorialJson's default value when the key was never stored.
 */
using Acme.Cloud.DataService.Interfaces;
using Save.Models;
using Survival.Signals;

namespace Quests
{
    public class TutorialManager
    {
        private const string SAVE_KEY = "save.tutorial";

        private readonly IDataService _dataService;

        public TutorialManager(TutorialDone tutorialDone, IDataService dataService)
        {
            _dataService = dataService;
            tutorialDone.Listen(OnTutorialDone);
        }

        public TutorialJson GetJson()
        {
            return _dataService.GetObject<TutorialJson>(SAVE_KEY);
        }

        private void OnTutorialDone()
        {
            _dataService.SetObject(SAVE_KEY, new TutorialJson { IsTutorialDone = true });
            _dataService.Save();
        }
    }
}
