/*
 * Each increment raises the in-memory count, which restarts at zero every run, and the stored
 * total under "statistics." plus the key, then saves at once.
 */
using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Statistics.Signals;

namespace Statistics
{
    /// <summary>
    /// Counts each key fired by StatisticsInc: this run's count, and the total kept across runs.
    /// </summary>
    public class StatisticsManager
    {
        private const string GLOBAL_KEY = "statistics.";

        private readonly IDataService _dataService;
        private readonly Dictionary<string, int> _entries = new Dictionary<string, int>();

        public StatisticsManager(StatisticsInc statisticsInc, IDataService dataService)
        {
            _dataService = dataService;
            statisticsInc.Listen(OnInc);
        }

        public int Get(string key)
        {
            return _entries.TryGetValue(key, out var count) ? count : 0;
        }

        /// <summary>
        /// Null means no stored total from any run, whereas Get gives 0 for a key not counted this
        /// run.
        /// </summary>
        public int? GetGlobalEntry(string key)
        {
            return _dataService.Has(GLOBAL_KEY + key) ? _dataService.GetInt(GLOBAL_KEY + key) : (int?) null;
        }

        private void OnInc(string key)
        {
            // Example: the first "kills" this run with a stored total of 4 sets _entries to 1 and
            // statistics.kills to 5.
            _entries[key] = Get(key) + 1;
            _dataService.SetInt(GLOBAL_KEY + key, (GetGlobalEntry(key) ?? 0) + 1);
            _dataService.Save();
        }
    }
}
