/*
 * Drives the Menu tab and the screens reached from it through an in-process app harness, checking
 * each row's effect. The areas covered are grouping and sign-in changes, info pages, an outside
 * browser link, club history and managers, contacts, seat food and merchandise deeplinks, and the
 * on-match hub. MenuRoute holds the shared steps. OpenMenu waits for the rows to settle, Row looks
 * up a row view model across all groups, and TapRow either taps the row's view or runs the
 * selection command. Store and Stored post to and read from the harness's server over HTTP, so
 * tests can set up and check the saved user data.
 */
using Android.Views;
using Android.Widget;
using DeviceServices;
using Meldabex.API;
using Meldabex.API.Models;
using Meldabex.Core;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Auth;
using Meldabex.Core.ViewModels.Club;
using Meldabex.Core.ViewModels.Contacts;
using Meldabex.Core.ViewModels.Menu;
using Meldabex.Core.ViewModels.Menu.Items;
using Meldabex.Core.ViewModels.Matches.Match;
using Meldabex.Core.ViewModels.Menu.Models;
using Meldabex.Core.ViewModels.OnMatch;
using Meldabex.Core.ViewModels.StadiumServices;
using Meldabex.Core.ViewModels.TabBar;
using Meldabex.Core.ViewModels.TabBar.Items;
using Meldabex.Core.ViewModels.Team.Person;
using Meldabex.Core.ViewModels.Web;
using Meldabex.Droid.Phone;
using Meldabex.Droid.Phone.Base.Controls;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Meldabex.Tests;

/// <summary>
/// The routes my job tests share: the Menu tab of the tab bar, its rows, signing in as a returning
/// user whose token is stored, and waiting for the next screen of a type.
/// </summary>
internal static class MenuRoute
{
    /// <summary>
    /// Passed unchanged to StartByToken by SignIn, so every signed-in test runs as the same
    /// returning user.
    /// </summary>
    public const string Token = "Bearer d41f7c2a9b8e4f60a1c3e5b7d9f02468";

    /// <summary>Taps the Menu tab and waits until its rows are built.</summary>
    public static async Task<MenuViewModel> OpenMenu(AppHarness app)
    {
        // FeedSteps.Tab hands back the Menu view model, but its rows may still be changing. The
        // wait below needs the Settings row present and, unless the settings culture is Russian,
        // the Career row gone. Job51 relies on that absence.
        var menu = await FeedSteps.Tab<MenuViewModel>(app, TabType.Menu);
        // The rows are built once the other language's rows are dropped.
        await AppHarness.Until(() => Row(menu, MenuItemType.Settings) != null
                                     && (AppSettings.SettingsCulture.IsRussianLanguage() || Row(menu, MenuItemType.Career) == null));
        return menu;
    }

    /// <summary>
    /// Searches a ToArray snapshot of every group's items and returns the first row of that type,
    /// or null if there is none. TapRow takes that null to mean the menu lists no such row.
    /// </summary>
    public static MenuItemVM Row(MenuViewModel menu, MenuItemType type) =>
        menu.Items.ToArray().SelectMany(g => g.Items).FirstOrDefault(i => i.Type == type);

    /// <summary>Taps a menu row and returns the screen of type T it opens.</summary>
    public static Task<T> Tap<T>(AppHarness app, MenuViewModel menu, MenuItemType type) where T : class, IMvxViewModel =>
        app.Opens<T>(() => TapRow(app, menu, type));

    /// <summary>Taps the row on the menu screen; a type the menu lists no row for goes to its command.</summary>
    public static void TapRow(AppHarness app, MenuViewModel menu, MenuItemType type)
    {
        // A type with no listed row has no view to tap, so a bare MenuItemVM carrying only the
        // type goes through SelectionChangedCommand. Otherwise the row bound to an item of that
        // type is found in menu_recycler and tapped.
        if (Row(menu, type) == null)
            menu.SelectionChangedCommand.Execute(new MenuItemVM { Type = type });
        else
            AppHarness.Tap(AppHarness.RowOf(app.ScreenOf(menu).View.FindViewById<MvxRecyclerView>(Resource.Id.menu_recycler), row => (row as MenuItemVM)?.Type == type));
    }

    /// <summary>Taps the view of that id on the screen of the view model.</summary>
    public static void Click(AppHarness app, IMvxViewModel screen, int viewId) => AppHarness.Tap(app.ScreenOf(screen).View.FindViewById(viewId));

    /// <summary>Starts the session with the stored token, as the app does for a returning user.</summary>

    public static Task SignIn() => Mvx.IoCProvider.Resolve<ISessionService>().StartByToken(Token, CancellationToken.None);

    /// <summary>
    /// Reads the JSON the harness's server holds at the path with a fresh HttpClient, so a test can
    /// check what the app saved. Job55 reads user/data this way.
    /// </summary>
    public static async Task<JToken> Stored(AppHarness app, string path)
    {
        using var http = new HttpClient();
        return JToken.Parse(await http.GetStringAsync(app.Server.Url + path));
    }

    /// <summary>
    /// Posts the changes as JSON to the harness's server. EnsureSuccessStatusCode throws on a
    /// failing status, so a refused setup fails the test at once.
    /// </summary>
    public static async Task Store(AppHarness app, string path, object changes)
    {
        using var http = new HttpClient();
        // JToken.FromObject keeps null members by default, so new { Phone = (string)null } sends
        // Phone as an explicit null instead of leaving it out.
        var body = new StringContent(JToken.FromObject(changes).ToString(), System.Text.Encoding.UTF8, "application/json");
        (await http.PostAsync(app.Server.Url + path, body)).EnsureSuccessStatusCode();
    }

}

/// <summary>
/// Each test starts its own AppHarness and disposes it with await using, so no state carries from
/// one job to the next.
/// </summary>
public class MenuJobsTests
{
    [Fact]
    public async Task Job50_menu_lists_search_purchases_match_day_media_club_and_settings()
    {
        await using var app = await AppHarness.Start();
        var menu = await MenuRoute.OpenMenu(app);

        // Only some positions are fixed: search comes first, the club card second and settings
        // last. The tickets/shop and team/club/contacts groups are only required to exist
        // somewhere.
        var groups = menu.Items.Select(g => g.Items.Select(i => i.Type).ToArray()).ToArray();
        Assert.Equal(new[] { MenuItemType.Search }, groups[0]);
        Assert.Equal(new[] { MenuItemType.ClubCard }, groups[1]);
        Assert.Contains(new[] { MenuItemType.Tickets, MenuItemType.Shop }, groups);
        Assert.Contains(new[] { MenuItemType.Team, MenuItemType.Club, MenuItemType.Contacts }, groups);
        Assert.Equal(new[] { MenuItemType.Settings }, groups[^1]);
        Assert.Equal(MenuItemType.SignIn, menu.UserItem.Type);
        var tickets = MenuRoute.Row(menu, MenuItemType.Tickets);
        // The tickets row's view must show the view model's title, so the binding is checked on
        // screen and not only in the model.
        Assert.Equal(tickets.Title, ((TextView)AppHarness.RowOf(app.ScreenOf(menu).View.FindViewById<MvxRecyclerView>(Resource.Id.menu_recycler), tickets)).Text);

        // After sign-in the second group gains MyTickets before the club card. The user row turns
        // from SignIn into User, and its title is shown in menu_user too.
        await MenuRoute.SignIn();
        await AppHarness.Until(() => MenuRoute.Row(menu, MenuItemType.MyTickets) != null);
        Assert.Equal(new[] { MenuItemType.MyTickets, MenuItemType.ClubCard }, menu.Items[1].Items.Select(i => i.Type));
        await AppHarness.Until(() => menu.UserItem.Type == MenuItemType.User);
        Assert.Equal("Alex Carter", menu.UserItem.Title);
        Assert.Equal("Alex Carter", app.ScreenOf(menu).View.FindViewById<TextView>(Resource.Id.menu_user).Text);
    }

    [Fact]
    public async Task Job51_match_day_rows_open_their_info_pages()
    {
        await using var app = await AppHarness.Start();
        var menu = await MenuRoute.OpenMenu(app);

        // The Career check at the end and the En URLs here both assume a settings culture other
        // than Russian.
        var pages = new Dictionary<MenuItemType, string>
        {
            [MenuItemType.HowToGet] = ApiSettings.HowToGetUrlEn,
            [MenuItemType.EnterToArena] = ApiSettings.EnterToArenaEn,
            [MenuItemType.FanPromenade] = ApiSettings.FanPromenadeUrl,
            [MenuItemType.StadiumScreen] = ApiSettings.StadiunScreenUrl,
            [MenuItemType.MerchandiseDelivery] = ApiSettings.StadiumShopUrl,
            [MenuItemType.FAQ] = ApiSettings.FAQUrlEn
        };
        foreach (var page in pages)
        {
            var web = await MenuRoute.Tap<WebWithHeaderViewModel>(app, menu, page.Key);
            Assert.Equal(page.Value, web.Url);
            // Checked while the page is still open, before Back returns to the menu for the next
            // row.
            Assert.True(MenuRoute.Row(menu, page.Key).Selected);
            await app.Back(web);
        }
        Assert.Null(MenuRoute.Row(menu, MenuItemType.Career));
    }

    [Fact]
    public async Task Job52_winline_row_opens_the_partner_in_the_browser()
    {
        await using var app = await AppHarness.Start();
        var menu = await MenuRoute.OpenMenu(app);
        // The count of shown screens before the tap. It must not grow, since this row only logs a
        // browser link and opens no screen.
        var shown = app.Screens.Shown.Count;

        MenuRoute.TapRow(app, menu, MenuItemType.Winline);

        await AppHarness.Until(() => AppHarness.Logged("browser").Any());
        Assert.Equal(new[] { "https://club.example/winline_app/" }, AppHarness.Logged("browser"));
        Assert.Equal(shown, app.Screens.Shown.Count);
    }

    [Fact]
    public async Task Job53_about_club_shows_history_by_category_and_opens_a_manager()
    {
        await using var app = await AppHarness.Start();
        var menu = await MenuRoute.OpenMenu(app);

        var club = await MenuRoute.Tap<ClubViewModel>(app, menu, MenuItemType.Club);
        // The category list and the first category's HTML load separately, so the wait needs both
        // before any assert.
        await AppHarness.Until(() => club.Items != null && !string.IsNullOrEmpty(club.HtmlContent));
        Assert.Equal(new[] { "Foundation", "Trophies", "Stadium" }, club.Title.Items.Select(c => c.Title));
        Assert.Contains("founded in 1921", club.HtmlContent);

        // The history page's web view shows the history; the category list and the managers page are the club screen's.
        var screen = app.ScreenOf(club);
        var pages = TeamRoute.Pages(screen);
        var web = AppHarness.Views(pages[0].View).OfType<Android.Webkit.WebView>().Single();
        // The web view is checked by the data it loaded: the HTML's UTF-8 bytes in Base64, so "ab"
        // would be "YWI=". Any change of text or encoding fails the compare.
        Assert.Equal(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(club.HtmlContent)), web.LoadedData.Data);
        var categories = await TeamRoute.List(screen.View, () => club.Title.Items);
        Assert.Equal("Stadium", ((TextView)AppHarness.RowOf(categories, club.Title.Items[2])).Text);
        // Tapping the third category reloads HtmlContent, and the wait looks for text only that
        // category has. The same web view must then hold the new HTML.
        AppHarness.TapItem(categories, club.Title.Items[2]);
        await AppHarness.Until(() => club.HtmlContent.Contains("38,000"));
        Assert.Contains("Arena opened in 2014", club.HtmlContent);
        Assert.Equal(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(club.HtmlContent)), web.LoadedData.Data);

        // The managers come as one group of two. Row 1 is the second manager, and tapping it must
        // open a PersonViewModel of type Manager with that manager's id.
        var board = Assert.Single(club.Items);
        Assert.Equal(2, board.Items.Count);
        var managers = await TeamRoute.List(pages[1].View, () => club.Items);
        Assert.Equal(board.Items[1].Name, AppHarness.Views(AppHarness.Row(managers, 1)).OfType<TextView>().Single().Text);
        var person = await app.Opens<PersonViewModel>(() => AppHarness.TapRow(managers, 1));
        Assert.Equal(("372", "Helen Vance", PersonType.Manager), (person.Model.Id, person.Model.FullName, person.PersonType));
    }

    [Fact]
    public async Task Job54_contacts_open_the_shops_map_and_the_stadium_pages()
    {
        await using var app = await AppHarness.Start();
        var menu = await MenuRoute.OpenMenu(app);

        var contacts = await MenuRoute.Tap<ContactsViewModel>(app, menu, MenuItemType.Contacts);
        // Each contact row's text must match its title, and the URLs are collected in order. The
        // final check therefore also fixes the order: shops map first, stadium second.
        await AppHarness.Until(() => contacts.Items.Count == 2);

        var urls = new List<string>();
        foreach (var item in contacts.Items)
        {
            var row = AppHarness.RowOf(app.ScreenOf(contacts).View.FindViewById<MvxRecyclerView>(Resource.Id.contacts_list), item);
            Assert.Equal(item.Title, ((TextView)row).Text);
            var web = await app.Opens<WebWithHeaderViewModel>(() => AppHarness.Tap(row));
            urls.Add(web.Url);
            await app.Back(web);
        }
        Assert.Equal(new[] { ApiSettings.ShopsOnMapUrl, ApiSettings.StadiumUrl }, urls);
    }

    [Fact]
    public async Task Job55_seat_food_asks_for_the_phone_saves_it_and_opens_the_order_page()
    {
        await using var app = await AppHarness.Start();
        // These screens are reached by deeplinks sent to the resolved
        // IDeeplinkNavigationVmService, not by menu taps.
        var deeplinks = Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>();

        // Without a session the seat food link leads to the sign-in page, with
        // StadiumServicesViewModel shown beneath it.
        var auth = await app.Opens<AuthV2ViewModel>(() => deeplinks.NavigateTo("stadium_services://type=SeatServe"));
        // The user backs out of the sign-in page and of the food page below it.
        await app.Back(auth);
        await app.Back(await app.Shown<StadiumServicesViewModel>());

        await MenuRoute.SignIn();
        // With a session but no stored phone, the app must ask for one. PromptAnswer is set before
        // the link, so that prompt gets this number.
        await MenuRoute.Store(app, "user/data", new { Phone = (string)null });
        Acr.UserDialogs.UserDialogs.PromptAnswer = "+7 900 555 00 00";
        var food = await app.Opens<StadiumServicesViewModel>(() => deeplinks.NavigateTo("stadium_services://type=SeatServe"));
        await AppHarness.Until(() => food.Url != null);

        // There must be exactly one prompt, the typed number must be saved in user/data, and the
        // order page's URL must be set, ending in an empty lang value.
        Assert.Single(AppHarness.Logged("prompt"));
        Assert.Equal("+7 900 555 00 00", (string)(await MenuRoute.Stored(app, "user/data"))["Phone"]);
        Assert.Equal("https://stadium-food.example/app/#/login/seatserve-3b9f7d21?lang=", food.Url);

        var merchandise = await app.Opens<WebWithHeaderViewModel>(() => deeplinks.NavigateTo("stadium_services://type=OrderMerchandise"));
        Assert.Equal(ApiSettings.StadiumShopUrl, merchandise.Url);
    }

    [Fact]
    public async Task Job56_on_match_hub_opens_hints_confirms_the_photo_and_checks_in()
    {
        await using var app = await AppHarness.Start();
        var onMatch = await app.Opens<OnMatchViewModel>(
            () => Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>().NavigateTo("onMatch://"));
        // The hub is usable only once its three hints have loaded.
        await AppHarness.Until(() => onMatch.Items.Count == 3);

        // Hints are pages of home_onMatch_pager. HintPage swipes to each one first, so the pager
        // builds that page's fragment before its view is used.
        var hints = app.ScreenOf(onMatch).View.FindViewById<MvxViewPager>(Resource.Id.home_onMatch_pager);
        Assert.Equal(onMatch.Items[0].Title, ((TextView)((ViewGroup)HintPage(hints, 0)).GetChildAt(0)).Text);
        // The first hint adds the first entry of the browser log checked at the end. The third
        // hint opens a match screen whose data has not loaded when it appears.
        AppHarness.Tap(HintPage(hints, 0));
        var match = await app.Opens<MatchViewModel>(() => AppHarness.Tap(HintPage(hints, 2)));
        Assert.False(match.DataLoaded);

        // A refused confirm must take no photo. The second click is confirmed and does, and both
        // confirms are counted at the end.
        Acr.UserDialogs.UserDialogs.ConfirmAnswer = false;
        MenuRoute.Click(app, onMatch, Resource.Id.onmatch_photo);
        await AppHarness.Until(() => AppHarness.Logged("confirm").Any());
        Assert.Empty(AppHarness.Logged("photo"));
        Acr.UserDialogs.UserDialogs.ConfirmAnswer = true;
        MenuRoute.Click(app, onMatch, Resource.Id.onmatch_photo);
        await AppHarness.Until(() => AppHarness.Logged("photo").Any());
        // No wait follows the check-in click, so its browser entry must already be logged when
        // Click returns.
        MenuRoute.Click(app, onMatch, Resource.Id.onmatch_checkin);

        Assert.Equal(2, AppHarness.Logged("confirm").Length);
        Assert.Empty(AppHarness.Logged("share"));
        Assert.Equal(new[] { "https://hello.club.example/how-to-get/", "https://www.swarmapp.com/" }, AppHarness.Logged("browser"));
    }

    /// <summary>Swipes the hints pager to the page and returns the page's view.</summary>
    private static View HintPage(MvxViewPager pager, int position) => MvxMainThread.Run(() =>
    {
        // Setting CurrentItem and reading the page both run on the main thread. The item at that
        // position in LiveItems is taken as a Fragment, and its View is returned.
        pager.CurrentItem = position;
        return ((AndroidX.Fragment.App.Fragment)pager.LiveItems[position]).View;
    });
}
