namespace Meldabex.API.Models
{
    /// <summary>
    /// Power-of-two values combine as flags, e.g. Small | Large = 5. Zero has no named member.
    /// </summary>
    [System.Flags]
    public enum ClosestMatchSize
    {
        Small = 1,
        Medium = 2,
        Large = 4,
    }
}
