/*
 * Story holds one StoryStart signal, fired with a string.
 */
using Zenject;

namespace Stories.Signals
{
    public class StoriesSignals
    {
        public class Story
        {
            public readonly StoryStart Start = new StoryStart();
        }

        public class StoryStart : Signal<string, StoryStart> { }
    }
}
