/*
 * Holds the two quest signals, Awake and Done, each fired with one string.
 */
using Zenject;

namespace Quests.Signals
{
    public class QuestSignals
    {
        public class QuestAwake : Signal<string, QuestAwake> { }

        public class QuestDone : Signal<string, QuestDone> { }

        public readonly QuestAwake Awake = new QuestAwake();
        public readonly QuestDone Done = new QuestDone();
    }
}
