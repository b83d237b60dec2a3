using System;

namespace Things.Models
{
    [Serializable]
    public class Ingredient
    {
        public Thing Thing;
        public string Item;
        public int Amount;
    }
}
