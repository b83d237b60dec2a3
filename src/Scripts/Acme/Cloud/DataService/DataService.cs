/*
 * Keeps every value in one in-memory JObject that the constructor loads once from data.json; the
 * typed getters and setters all go through GetObject and SetObject, and the file only changes when
 * Save rewrites the whole object.
 */
using System.IO;
using Acme.Cloud.DataService.Interfaces;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Acme.Cloud.DataService
{
    /// <summary>
    /// Values by key, written by Save to a JSON file under the persistent data path and read back when made.
    /// </summary>
    public class DataService : IDataService
    {
        private const string FILE_NAME = "data.json";

        private readonly string _path;
        private readonly JObject _values;

        public DataService()
        {
            _path = Path.Combine(Application.persistentDataPath, FILE_NAME);
            // A data.json that exists but holds invalid JSON makes JObject.Parse throw, so the
            // service cannot be constructed.
            _values = File.Exists(_path) ? JObject.Parse(File.ReadAllText(_path)) : new JObject();
        }

        public bool Has(string key) => _values.ContainsKey(key);

        public int GetInt(string key) => GetObject<int>(key);

        public void SetInt(string key, int value) => SetObject(key, value);

        public bool GetBool(string key) => GetObject<bool>(key);

        public void SetBool(string key, bool value) => SetObject(key, value);

        public long GetLong(string key) => GetObject<long>(key);

        public void SetLong(string key, long value) => SetObject(key, value);

        /// <summary>
        /// A missing key gives default(T), such as 0 or false, so only Has tells a stored zero from
        /// no entry.
        /// </summary>
        public T GetObject<T>(string key) => Has(key) ? _values[key].ToObject<T>() : default;

        public void SetObject<T>(string key, T value) => _values[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, _values.ToString());
        }
    }
}
