using System;

namespace Save.Models
{
    [Serializable]
    public class TutorialJson
    {
        public bool IsTutorialDone;
    }
}
