namespace Meldabex.API.Models
{
    /// <summary>
    /// The answer to a location check; no caller reads any field of it yet.
    /// </summary>
    public class Availability
    {
    }
}
