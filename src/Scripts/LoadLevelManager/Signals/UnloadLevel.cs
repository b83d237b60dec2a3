using Zenject;

namespace LoadLevelManager.Signals
{
    public class UnloadLevel : Signal<UnloadLevel> { }
}
