using UnityEngine;

namespace Quests.Conditions
{
    [CreateAssetMenu(menuName = "Quests/Tutorial", fileName = "Tutorial")]
    public sealed class Tutorial : AbstractCondition
    {
        private bool _complete;
        
        private void OnComplete()
        {
            _complete = true;
        }
        
        public override void Initialize()
        {   }

        public override void Destroy()
        {   }

        public override bool IsActual() => false;

        public override bool IsComplete() => _complete;
    }
}
