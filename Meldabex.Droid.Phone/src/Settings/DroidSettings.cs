/*
 * Stores the generated device id in MAUI Preferences under the key DeviceId and returns an empty
 * string when none is set.
 */
namespace Meldabex.Droid.Phone.Settings
{
    public static class DroidSettings
    {
        public static string DeviceId
        {
            get => Microsoft.Maui.Storage.Preferences.Get(nameof(DeviceId), string.Empty);
            set => Microsoft.Maui.Storage.Preferences.Set(nameof(DeviceId), value);
        }
    }
}
