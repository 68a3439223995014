namespace Meldabex.API.Models
{
    /// <summary>
    /// The current app version in the store, e.g. "2.5.1".
    /// </summary>
    public class VersionModel
    {
        public string Version { get; set; }
    }
}
