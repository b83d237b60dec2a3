using System;

namespace Survival.Models
{
    [Serializable]
    public class ItemEntry
    {
        public string Uid;
        public float Chance;
        public bool Special;
    }
}
