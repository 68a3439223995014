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
        Supercubok,

        // Names other callers use for the same styles.
        Default = Common,
        Unknown = Common,
        ChampionsEurope = EuropeLeague,
        RussianCup = OlimpRussiaCup,
        Supercup = Supercubok,

        // Styles of other versions with no counterpart above.
        Champions = 5,
        CrimeanCup = 6,
        League = 7,
        Gold = 8,
        Ucl = 9,
        Day = 10,
        ChampionatStyle1 = 11,
        ChampionatStyle2 = 12,
        SoonMatch = 13,
        LastMatchWithResult = 14,
        Stub = 15,
    }
}
