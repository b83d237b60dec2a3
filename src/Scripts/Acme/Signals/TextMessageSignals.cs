/*
 * Holds two signals in one bound object: Show fires with a message string, Hide fires with
 * nothing.
 */
using Zenject;

namespace Acme.Signals
{
    public class TextMessageSignals
    {
        public class ShowMessage : Signal<string, ShowMessage> { }

        public class HideMessage : Signal<HideMessage> { }

        public readonly ShowMessage Show = new ShowMessage();
        public readonly HideMessage Hide = new HideMessage();
    }
}
