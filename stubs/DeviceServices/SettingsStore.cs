// Stand-in support (not a served library): the key-value file behind Plugin.Settings and Maui Preferences.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DeviceServices
{
    /// <summary>
    /// Settings kept in settings.json under the app data folder: loaded on first use (and again
    /// when the folder changes), written whole after each change.
    /// </summary>
    internal static class SettingsStore
    {
        private const string FileName = "settings.json";

        private static readonly object _lock = new object();
        private static string _loadedFrom;
        private static JObject _values;

        private static string FilePath => Path.Combine(AppDataFolder.Path, FileName);

        private static JObject Values
        {
            get
            {
                var path = FilePath;
                if (_values == null || _loadedFrom != path)
                {
                    _values = File.Exists(path)
                        ? JsonConvert.DeserializeObject<JObject>(File.ReadAllText(path), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }) ?? new JObject()
                        : new JObject();
                    _loadedFrom = path;
                }
                return _values;
            }
        }

        public static T Get<T>(string key, T defaultValue)
        {
            lock (_lock)
            {
                var token = Values[key];
                return token == null ? defaultValue : token.ToObject<T>();
            }
        }

        public static void Set<T>(string key, T value)
        {
            lock (_lock)
            {
                var values = Values;
                values[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                Directory.CreateDirectory(Path.GetDirectoryName(_loadedFrom));
                File.WriteAllText(_loadedFrom, values.ToString(Formatting.Indented));
            }
        }
    }
}
