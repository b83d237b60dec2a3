using Zenject;

namespace InteractableInterface.Signals
{
    public class UpdateInterfaceTree : Signal<UpdateInterfaceTree> { }
}
