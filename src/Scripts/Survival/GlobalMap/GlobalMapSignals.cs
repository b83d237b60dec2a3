using Zenject;

namespace Survival.GlobalMap
{
    public class GlobalMapSignals
    {
        public class Swim : Signal<int, int, Swim> { }

        public readonly Swim StartSwim = new Swim();
    }
}
