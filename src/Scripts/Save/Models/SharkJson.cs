/*
 * Serializable save record that stores a single count of bites.
 */
using System;

namespace Save.Models
{
    [Serializable]
    public class SharkJson
    {
        public int BitesCount;
    }
}
