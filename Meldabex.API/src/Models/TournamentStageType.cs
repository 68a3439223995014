namespace Meldabex.API.Models
{
    /// <summary>
    /// Table is 0, so an unset stage type reads as Table.
    /// </summary>
    public enum TournamentStageType
    {
        Table,
        List,

        // Other names of the two stages: a group standing is shown as a table, a schedule as a
        // list of matches.
        GroupStanding = Table,
        Schedule = List
    }
}
