using System.Collections.Generic;
using UnityEngine;

namespace Things.Models
{
    [CreateAssetMenu(menuName = "Game Data/Items", fileName = "Items")]
    public class Items : ScriptableObject
    {
        public List<Thing> Recipes = new List<Thing>();
    }
}
