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

        /// <summary>
        /// The button of the user's tickets and orders.
        /// </summary>
        YourOrders = YourTickets,

        // Buttons of other versions with no counterpart above.
        Default = 10,
        Ticket = 11,
        Online = 12,
        Video = 13,
        LineUp = 14,
        MatchReview = 15,
        Match = 16,
        Clip = 17,
        TeamResult = 18,
    }
}
