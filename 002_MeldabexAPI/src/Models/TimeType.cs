namespace Meldabex.API.Models
{
    /// <summary>
    /// Values run from 0 (NotStarted) to 7 (Finished) in declaration order.
    /// </summary>
    public enum TimeType
    {
        NotStarted,
        Break,
        Time1,
        Time2,
        Overtime1,
        Overtime2,
        Penalty,
        Finished
    }
}
