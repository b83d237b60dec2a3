/*
 * Nests an enum that names two container states, opened and closed.
 */
namespace Survival.Components
{
    public class DropContainerEnums
    {
        public enum Type
        {
            Opened,
            Closed
        }
    }
}
