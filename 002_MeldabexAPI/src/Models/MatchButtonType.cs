namespace Meldabex.API.Models
{
    /// <summary>
    /// Values are explicit, 1 to 9, so the default zero matches no member.
    /// </summary>
    public enum MatchButtonType
    {
        YourTickets = 1,
        FunPromenade = 2,
        OnStadium = 3,
        HowToGet = 4,
        Questions = 5,
        Food = 6,
        Merchandise = 7,
        StadiumScreen = 8,
        TvTranslation = 9,
    }
}
