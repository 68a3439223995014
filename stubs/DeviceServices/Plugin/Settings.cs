// Stand-in for Plugin.Settings (not served here): written from this app's callers.
using DeviceServices;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);

        bool GetValueOrDefault(string key, bool defaultValue);

        int GetValueOrDefault(string key, int defaultValue);

        void AddOrUpdateValue(string key, string value);

        void AddOrUpdateValue(string key, bool value);

        void AddOrUpdateValue(string key, int value);
    }
}

namespace Plugin.Settings
{
    /// <summary>
    /// Settings persist in settings.json under the app data folder (see DeviceServices.AppDataFolder).
    /// </summary>
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    /// <summary>
    /// Unlike the real plugin, which keeps values in each platform's own preference store, this
    /// stub shares one settings.json with Maui Preferences, so a key written through either one is
    /// read by both.
    /// </summary>
    internal class FileSettings : ISettings
    {
        public string GetValueOrDefault(string key, string defaultValue) => SettingsStore.Get(key, defaultValue);

        public bool GetValueOrDefault(string key, bool defaultValue) => SettingsStore.Get(key, defaultValue);

        public int GetValueOrDefault(string key, int defaultValue) => SettingsStore.Get(key, defaultValue);

        public void AddOrUpdateValue(string key, string value) => SettingsStore.Set(key, value);

        public void AddOrUpdateValue(string key, bool value) => SettingsStore.Set(key, value);

        public void AddOrUpdateValue(string key, int value) => SettingsStore.Set(key, value);
    }
}
