/*
 * Forwards each named event and its parameters unchanged to the AnalyticsController it was built
 * with; the one-argument Event sends a new empty dictionary instead of null.
 */
using System.Collections.Generic;
using Analytics;

namespace Acme.Analytics
{
    public class AnalyticsManager
    {
        private readonly AnalyticsController _controller;

        public AnalyticsManager(AnalyticsController controller)
        {
            _controller = controller;
        }

        public void Event(string name)
        {
            Event(name, new Dictionary<string, object>());
        }

        public void Event(string name, Dictionary<string, object> parameters)
        {
            _controller.Send(name, parameters);
        }
    }
}
