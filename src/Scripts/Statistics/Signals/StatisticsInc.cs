using Zenject;

namespace Statistics.Signals
{
    public class StatisticsInc : Signal<string, StatisticsInc> { }
}
