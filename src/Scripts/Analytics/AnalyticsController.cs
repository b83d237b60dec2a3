using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Analytics
{
    /// <summary>
    /// Stands in for the analytics service: writes each event and its parameters to the log.
    /// </summary>
    public class AnalyticsController
    {
        public void Send(string name, Dictionary<string, object> parameters)
        {
            Debug.Log("[Analytics] " + name + " " + JsonConvert.SerializeObject(parameters));
        }
    }
}
