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

        // Another name of Medium: the same value.
        Middle = Medium,

        // The slider's size as a whole: normal unless one card needs the small home or away
        // layout.
        NORMAL = 0,
        SMALL_HOME = 8,
        SMALL_AWAY = 16,
    }
}
