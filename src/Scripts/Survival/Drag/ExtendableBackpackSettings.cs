using UnityEngine;

namespace Survival.Drag
{
    public class ExtendableBackpackSettings : ScriptableObject
    {
    }
}
