using UnityEngine;

namespace Quests.Conditions
{
    public abstract class AbstractCondition : ScriptableObject
    {
        public abstract void Initialize();
        public abstract void Destroy();
        public abstract bool IsActual();
        public abstract bool IsComplete();
    }
}
