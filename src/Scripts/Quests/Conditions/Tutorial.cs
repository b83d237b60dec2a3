/*
 * Quest condition that becomes complete once the TutorialDone signal fires after Initialize has
 * subscribed. IsComplete does not unsubscribe, so Destroy has to be called to remove the listener.
 */
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace Quests.Conditions
{
    [CreateAssetMenu(menuName = "Quests/Tutorial", fileName = "Tutorial")]
    public sealed class Tutorial : AbstractCondition
    {
        [Inject] private TutorialDone _tutorialDone;

        /// <summary>
        /// Nothing resets this flag, so once set it stays true for the life of the instance.
        /// </summary>
        private bool _complete;
        
        private void OnComplete()
        {
            _complete = true;
        }
        
        public override void Initialize()
        {
            _tutorialDone.Listen(OnComplete);
        }

        public override void Destroy()
        {
            _tutorialDone.Unlisten(OnComplete);
        }

        public override bool IsActual() => false;

        public override bool IsComplete() => _complete;
    }
}
