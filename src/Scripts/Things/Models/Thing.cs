using UnityEngine;

namespace Things.Models
{
    [CreateAssetMenu(menuName = "Game Data/Thing", fileName = "Thing")]
    public class Thing : ScriptableObject
    {
        public string Uid;
    }
}
