namespace Meldabex.Core.ViewModels.Menu.Models
{
    /// <summary>
    /// Unknown is 0. Members are numbered by position, so inserting one shifts every later value.
    /// </summary>
    public enum MenuItemType
    {
        Unknown,
        SignIn,
        User,
        OnTheMatch,
        Main,
        Notifications,
        Tickets,
        Shop,
        Matches,
        News,
        Team,
        Photos,
        Podcasts,
        MeldabexTV,
        Tables,
        Club,
        HowToGet,
        EnterToArena,
        FanPromenade,
        FoodDelivery,
        MerchandiseDelivery,
        FAQ,
        StadiumServicesActive,
        DiscountCard,
        Settings,
        Contacts,
        StadiumScreen,
        Winline,
        Career,
        Search,
        MyTickets,
        ClubCard,
        HintUser = SignIn
    }
}
