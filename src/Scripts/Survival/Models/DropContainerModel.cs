/*
 * Describes a drop container that has an opened form and a closed form, and rolls loot for the
 * opened form. GetEntries splits Items into common and special pools and draws an attempt count
 * for each pool from its min–max range. SetEntries then picks up to that many distinct entries by
 * weighted chance, without replacement. The closed form holds only a uid, an availability flag and
 * named ingredient counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Survival.Models
{
    [Serializable]
    public class DropContainerModel
    {
        [Serializable]
        public class ContainerOpened
        {
            public string   Icon;
            /// <summary>
            /// With these defaults there is exactly one common roll. Min and MaxSpecial default to
            /// 0, which gives zero special rolls.
            /// </summary>
            public int      MinCommon = 1;
            public int      MaxCommon = 1;
            public int      MinSpecial;
            public int      MaxSpecial;
            public List<ItemEntry> Items;

            public List<ItemEntry> GetEntries()
            {
                var commonItems = new List<ItemEntry>();
                var specialItems = new List<ItemEntry>();

                foreach (var entry in Items)
                {
                    if (entry.Special == true)
                        specialItems.Add(entry);
                    else
                        commonItems.Add(entry);
                }

                // The integer overload of Random.Range excludes its upper bound, hence the +1. For
                // example, MinCommon 1 and MaxCommon 3 yield 1, 2 or 3 attempts.
                var commonAttempts     = UnityEngine.Random.Range(MinCommon,  MaxCommon  + 1);
                var commonEntries      = SetEntries(commonItems, commonAttempts);

                var specialAttempts    = UnityEngine.Random.Range(MinSpecial, MaxSpecial + 1);
                var specialEntries     = SetEntries(specialItems, specialAttempts);

                var outputItemEntries = new List<ItemEntry>();
                outputItemEntries.AddRange(commonEntries);
                outputItemEntries.AddRange(specialEntries);
                
                return outputItemEntries;
            }

            /// <summary>
            /// Mutates the list it is given, removing each picked entry so it cannot be picked
            /// twice. A roll that lands on a Trash entry uses no attempt and is simply redrawn.
            /// Picking stops when attempts run out or only Trash entries remain.
            /// </summary>
            private ItemEntry[] SetEntries(List<ItemEntry> items, int attempts)
            {
                var chanceSum = 0f;
                var itemCount = 0;

                for (int i = 0, size = items.Count; i < size; i++)
                {
                    chanceSum += items[i].Chance;
                }

                // Sized for the full number of attempts and trimmed at the end, because the pool
                // may run out first.
                var outputBonusArray = new ItemEntry[attempts];

                if (items.Count > 0)
                {
                    while (attempts > 0 && items.Exists(item => item.Uid != "Trash"))
                    {
                        // The float overload can return chanceSum itself. In that case no slot's
                        // half-open range matches, and the while loop draws again.
                        var randomRange = UnityEngine.Random.Range(0f, chanceSum);
                        var currentChance = 0f;

                        for (int i = 0, size = items.Count; i < size; i++)
                        {
                            // Walks cumulative half-open ranges. With chances 2, 3 and 5 and a
                            // roll of 4, the slots are [0,2), [2,5) and [5,10), so the second
                            // entry is picked.
                            if (randomRange >= currentChance && randomRange < currentChance + items[i].Chance)
                            {
                                if (items[i].Uid == "Trash")
                                {
                                    break;
                                }
                                else
                                {
                                    outputBonusArray[itemCount] = items[i];
                                    // Lowering chanceSum keeps later rolls inside the total of the
                                    // entries that remain.
                                    chanceSum -= items[i].Chance;
                                    items.RemoveAt(i);

                                    attempts--;
                                    itemCount++;
                                    break;
                                }
                            }

                            currentChance += items[i].Chance;
                        }
                    }
                }
                
                // Drops the empty tail left when fewer entries were picked than attempts allowed.
                Array.Resize(ref outputBonusArray, itemCount);
                return outputBonusArray;
            }
        }

        [Serializable]
        public class ContainerClosed
        {
            [Serializable]
            public class Ingredient
            {
                public string Name;
                public int Count;
            }
            
            public string           Uid;
            public bool             IsAvailable;
            public List<Ingredient> Items;
        }

        public string Uid;
        public bool IsAvailable;
        public string Name;
        public ContainerOpened OpenedContainer;
        public ContainerClosed ClosedContainer;
    }
}
