/*
 * Quest condition that completes once every uid in _requires has arrived through the BuildComplete
 * signal. Initialize copies the required uids into a working list and subscribes. Each signal
 * removes one matching entry. IsComplete returns true once the list is empty and unsubscribes
 * through Destroy at that moment.
 */
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace Quests.Conditions
{
    [CreateAssetMenu(menuName = "Quests/Build", fileName = "Build")]
    public sealed class Building : AbstractCondition
    {
        [Inject] private BuildComplete _building;
        
        [SerializeField] private string[] _requires;

        private readonly System.Collections.Generic.List<string> _received = new System.Collections.Generic.List<string>();
        
        /// <summary>
        /// Removes only the first match, so a uid listed twice needs two signals. Uids not in the
        /// list are ignored.
        /// </summary>
        private void OnBuilding(string uid)
        {
            for (var i = 0; i < _received.Count; i++)
            {
                if (_received[i] != uid)
                    continue;
                
                _received.RemoveAt(i);
                break;
            }
        }
        
        public override void Initialize()
        {
            Copy();
            _building.Listen(OnBuilding);
        }

        public override bool IsActual() => false;

        public override bool IsComplete()
        {
            // With an empty _requires, Copy leaves this list empty, so the first check already
            // succeeds.
            if (_received.Count == 0)
            {
                Destroy();
                return true;
            }

            return false;
        }

        public override void Destroy()
        {
            _building.Unlisten(OnBuilding);        
            _received.Clear();
        }

        /// <summary>
        /// Refills the list from _requires on every Initialize, so a reused asset starts from the
        /// full requirement again.
        /// </summary>
        private void Copy()
        {
            _received.Clear();
            for (var i = 0; i < _requires.Length; i++)
            {
                _received.Add(_requires[i]);
            }
        }
    }
}
