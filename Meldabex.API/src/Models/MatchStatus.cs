namespace Meldabex.API.Models
{
    /// <summary>
    /// BeforeGame is 0, so an unset status reads as before the game.
    /// </summary>
    public enum MatchStatus
    {
        BeforeGame,
        InGame,
        AfterGame,

        // Names that callers written against other versions of the feed use for the same three
        // states; each equals the state it names, so a status reads alike in every caller.
        NotStarted = BeforeGame,
        Scheduled = BeforeGame,
        Comming = BeforeGame,
        Upcoming = BeforeGame,
        Planned = BeforeGame,
        Before = BeforeGame,
        Live = InGame,
        InProgress = InGame,
        HappeningNow = InGame,
        Current = InGame,
        Start = InGame,
        Finished = AfterGame,
        Ended = AfterGame,
        Complete = AfterGame,
        End = AfterGame,
        Result = AfterGame,

        /// <summary>
        /// No status at all (no match loaded); never equal to a real state.
        /// </summary>
        None = -1,
        Open = 3,
    }
}
