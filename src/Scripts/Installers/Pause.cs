/*
 * Declares a Zenject signal type that carries a single bool argument.
 */
using Zenject;

namespace Installers
{
    public class Pause : Signal<bool, Pause> { }
}
