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
        Finished,

        // Names other callers use for the same periods.
        Unknown = NotStarted,
        Default = NotStarted,
        FirstHalf = Time1,
        FirstHalfStarted = Time1,
        SecondHalf = Time2,
        // One caller times HalfTime as the second half and ExtraHalfTime as the second extra
        // period (45 and 105 minutes in).
        HalfTime = Time2,
        FirstOvertime = Overtime1,
        ExtraFirstHalf = Overtime1,
        SecondOvertime = Overtime2,
        ExtraHalfTime = Overtime2,
        ServingPenalty = Penalty,
        Ended = Finished,
        NextRoundScheduled = Break,

        // Names another version uses for the periods above: the wait before kick-off, the
        // second half (timed from 45), the first and the second extra period (from 90 and 105).
        Awaits = NotStarted,
        FirstHalfAdditional = Time2,
        SecondHalfAdditional = Overtime1,
        AdditionalEstra = Overtime2,
    }
}
