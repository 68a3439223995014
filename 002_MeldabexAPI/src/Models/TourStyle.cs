namespace Meldabex.API.Models
{
    /// <summary>
    /// Common is 0 and the default. The other members follow implicitly.
    /// </summary>
    public enum TourStyle
    {
        Common,
        EuropeLeague,
        ChampionsLeague,
        OlimpRussiaCup,
        Supercubok
    }
}
