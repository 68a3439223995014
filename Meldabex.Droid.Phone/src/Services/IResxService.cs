/*
 * Returns a string for a key, optionally from a named resource file.
 */
namespace Meldabex.Droid.Phone.Services {
    public interface IResxService
    {
        string GetString(string key);
        string GetString(string key, string resFile);
    }
}
