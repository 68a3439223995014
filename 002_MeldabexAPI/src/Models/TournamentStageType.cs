namespace Meldabex.API.Models
{
    /// <summary>
    /// Table is 0, so an unset stage type reads as Table.
    /// </summary>
    public enum TournamentStageType
    {
        Table,
        List
    }
}
