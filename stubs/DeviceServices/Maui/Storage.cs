// Stand-in for Microsoft.Maui.Storage (its device calls throw on plain net10.0): written from this app's callers.
using System.IO;
using System.Threading.Tasks;
using DeviceServices;

namespace Microsoft.Maui.Storage
{
    /// <summary>
    /// Kept in the same settings.json under the app data folder as Plugin.Settings.
    /// </summary>
    public static class Preferences
    {
        public static string Get(string key, string defaultValue) => SettingsStore.Get(key, defaultValue);

        public static void Set(string key, string value) => SettingsStore.Set(key, value);
    }

    /// <summary>
    /// A file the user picked.
    /// </summary>
    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }
}
