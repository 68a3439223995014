namespace Meldabex.API.Models
{
    /// <summary>
    /// Lost is 1, Draw 2 and Win 3. An unset value is 0, which matches none of them.
    /// </summary>
    public enum StatType
    {
        Lost = 1,
        Draw = 2,
        Win = 3,

        // Other names of Lost and Win: the same values.
        Lose = Lost,
        Losse = Lost,
        Victory = Win
    }
}
