namespace Meldabex.Core.ViewModels.Matches
{
    /// <summary>
    /// Schedule is 0, so it is the default state.
    /// </summary>
    public enum MatchesState
    {
        Schedule,
        Calendar,

        // The schedule shown as a list: the same state as Schedule.
        List = Schedule
    }
}
