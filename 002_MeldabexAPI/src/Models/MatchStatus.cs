namespace Meldabex.API.Models
{
    /// <summary>
    /// BeforeGame is 0, so an unset status reads as before the game.
    /// </summary>
    public enum MatchStatus
    {
        BeforeGame,
        InGame,
        AfterGame
    }
}
