/*
 * Quest condition that completes once the AddItem signal has reported enough of each required
 * ingredient. Initialize copies _requires into new Ingredient objects and subscribes. Because of
 * the copy, decrementing amounts leaves the serialized requirements unchanged. OnAddItem subtracts
 * each reported amount from the entry with the same uid and drops entries that are satisfied.
 * IsComplete returns true once nothing is left and unsubscribes at that point.
 */
using System.Collections.Generic;
using Survival.Signals;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Quests.Conditions
{
    [CreateAssetMenu(menuName = "Quests/Collect", fileName = "Collect")]
    public sealed class Collect : AbstractCondition
    {
        [Inject] private AddItem _addItem;
        
        [SerializeField] private Ingredient[] _requires;

        private readonly List<Ingredient> _received = new List<Ingredient>();

        private void OnAddItem(string uid, int amount)
        {
            for (var i = 0; i < _received.Count; i++)
            {
                // An entry whose Thing has an empty uid is removed. i is stepped back so the entry
                // that shifts into this slot is still checked.
                if (_received[i].Thing.Uid == string.Empty)
                {
                    _received.RemoveAt(i);
                    i--;
                    continue;
                }
                
                if (_received[i].Thing.Uid == uid)
                {
                    // Amounts accumulate across signals. For example, a requirement of 5 followed
                    // by adds of 3 and then 4 goes 5, 2, -2; the -2 is clamped to 0 and the entry
                    // is removed.
                    _received[i].Amount -= amount;
                    
                    if (_received[i].Amount <= 0)
                    {
                        _received[i].Amount = 0;
                        _received.RemoveAt(i);
                    }
                }
            }
        }

        public override void Initialize()
        {
            Copy();
            _addItem.Listen(OnAddItem);
        }

        public override void Destroy()
        {
            _addItem.Unlisten(OnAddItem);
            _received.Clear();
        }

        public override bool IsActual() => false;

        public override bool IsComplete()
        {
            if (_received.Count == 0)
            {
                Destroy();
                return true;
            }
            
            return false;
        }

        private void Copy()
        {
            _received.Clear();
            foreach (var ingredient in _requires)
            {
                // Thing and Item are copied as references, and only Amount becomes independent of
                // the asset.
                _received.Add(new Ingredient
                {
                    Thing  = ingredient.Thing,
                    Item   = ingredient.Item,
                    Amount = ingredient.Amount
                });
            }
        }
    }
}
