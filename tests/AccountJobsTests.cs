/*
 * Each test drives one of the app's account flows end to end and disposes its own app at the end.
 * It starts the app with AppHarness.Start, opens the menu, and either signs in or stays a guest.
 * It then taps a menu row or clicks a view, and checks three things: the URL the opened web page
 * was given, the session's Alive flag, and what the app wrote to the backend store.
 * MenuRoute.Store rewrites stored documents between steps to change the server's answers, for
 * example to an empty one-time token. MenuRoute.Stored reads documents back. State that changes
 * asynchronously is awaited with AppHarness.Until.
 */
using System.Security.Cryptography;
using System.Web;
using Android.Content;
using Android.Gms.Auth.Api.SignIn;
using Android.Views;
using Meldabex.API;
using Meldabex.Core;
using Meldabex.Core.Models;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Auth;
using Meldabex.Core.ViewModels.Cabinet;
using Meldabex.Core.ViewModels.Main;
using Meldabex.Core.ViewModels.Menu.Models;
using Meldabex.Core.ViewModels.Web;
using Meldabex.Droid.Phone;
using Meldabex.Droid.Phone.Controls.ChromeWebView;
using Meldabex.Droid.Phone.Views.Cabinet.Meldabex.Droid.Phone.Views.Cabinet;
using MvvmCross;
using MvvmCross.Base;
using Xunit;

namespace Meldabex.Tests;

public class AccountJobsTests
{
    /// <summary>
    /// The expected URLs carry this value as elk_token after sign-in, so it has to equal the
    /// one-time token the store serves at the ott path.
    /// </summary>
    private const string Ott = "ott-8c2e51f4a7b9";

    /// <summary>
    /// Resolved on every read, so it reports the session as it is at the moment of the assertion,
    /// including after logout or Finish.
    /// </summary>
    private static bool Alive => Mvx.IoCProvider.Resolve<ISessionService>().Alive;

    [Fact]
    public async Task Job41_cabinet_opens_with_a_one_time_token_and_logs_out_without_one()
    {
        await using var app = await AppHarness.Start();
        var menu = await MenuRoute.OpenMenu(app);
        await MenuRoute.SignIn();
        await AppHarness.Until(() => menu.UserItem.Type == MenuItemType.User);

        // The cabinet URL is set after the screen opens, so the test waits for it before checking
        // its prefix: profile host, the one-time token, locale=en, then the log-out return
        // address.
        var cabinet = await app.Opens<CabinetV2ViewModel>(() => MenuRoute.Click(app, menu, Resource.Id.menu_user));
        await AppHarness.Until(() => cabinet.Url != null);
        Assert.StartsWith($"{ApiSettings.ProfileHost}?elk_token={Ott}&locale=en&logout_url=", cabinet.Url);
        // The page shows the cabinet; its log-out link logs the user out and closes it.
        var page = app.ScreenOf(cabinet).View.FindViewById<ChromeWebView>(Resource.Id.webView);
        // The web view must have loaded the cabinet address first. The check below, page.Url still
        // equal to cabinet.Url, then shows that the later navigation to the log-out URL was not
        // loaded into the page.
        await AppHarness.Until(() => page.Url == cabinet.Url);
        // The navigation is posted to the main thread because it drives an Android view. The
        // sign-in screen it opens is captured so the test can go back from it.
        var signIn = await app.Opens<AuthV2ViewModel>(() => MvxMainThread.Run(() => page.Navigate(ApiSettings.LogoutUrl)));
        await AppHarness.Until(() => menu.UserItem.Type == MenuItemType.SignIn);
        Assert.Equal((cabinet.Url, false, true), (page.Url, Alive, app.Screens.Closed.Contains(cabinet)));
        // Back out of sign-in and sign in again; the second half starts from a logged-in menu.
        await app.Back(signIn);
        await MenuRoute.SignIn();
        await AppHarness.Until(() => menu.UserItem.Type == MenuItemType.User);

        // An empty ott makes the token answer unusable. The cabinet then opens, closes itself
        // without a URL, and the session ends, as the assertions after the wait show.
        await MenuRoute.Store(app, "ott", new { ott = "" });
        var again = await app.Opens<CabinetV2ViewModel>(() => MenuRoute.Click(app, menu, Resource.Id.menu_user));
        await AppHarness.Until(() => app.Screens.Closed.Contains(again));
        Assert.Null(again.Url);
        Assert.False(Alive);
    }

    [Fact]
    public async Task Job42_tickets_row_opens_the_ticket_site_signed_in_when_logged_in()
    {
        await using var app = await AppHarness.Start();
        var menu = await MenuRoute.OpenMenu(app);

        var guest = await MenuRoute.Tap<WebWithHeaderViewModel>(app, menu, MenuItemType.Tickets);
        // A guest gets the bare tickets host. A signed-in user gets the format filled with the
        // three-letter language "eng" and the token, while profile URLs use locale=en.
        Assert.Equal(ApiSettings.TicketsHost, guest.Url);
        await app.Back(guest);

        await MenuRoute.SignIn();
        var fan = await MenuRoute.Tap<WebWithHeaderViewModel>(app, menu, MenuItemType.Tickets);
        Assert.Equal(ApiSettings.TicketsUrlFormat("eng", Ott), fan.Url);
        Assert.Equal("TICKETS", fan.ViewModelTitle);
    }

    [Fact]
    public async Task Job43_my_tickets_opens_upcoming_events_or_football_tickets()
    {
        await using var app = await AppHarness.Start();
        var menu = await MenuRoute.OpenMenu(app);
        // The My tickets row exists only for a signed-in user, and it appears asynchronously after
        // sign-in, hence the wait.
        Assert.Null(MenuRoute.Row(menu, MenuItemType.MyTickets));
        await MenuRoute.SignIn();
        await AppHarness.Until(() => MenuRoute.Row(menu, MenuItemType.MyTickets) != null);

        var upcoming = await MenuRoute.Tap<WebWithHeaderViewModel>(app, menu, MenuItemType.MyTickets);
        await app.Back(upcoming);
        // With HasTickets false, the same row passes TicketsFootball as backurl instead of
        // UpcomingEvents, as the two assertions at the end compare.
        await MenuRoute.Store(app, "v2_2/user/has_tickets", new { HasTickets = false });
        var football = await MenuRoute.Tap<WebWithHeaderViewModel>(app, menu, MenuItemType.MyTickets);
        await app.Back(football);
        // Without a one-time token the page closes itself in Initialize, after it was shown.
        await MenuRoute.Store(app, "ott", new { ott = "" });
        var refused = await MenuRoute.Tap<WebWithHeaderViewModel>(app, menu, MenuItemType.MyTickets);
        // The page is shown first and closes itself later, so the test waits for it to appear
        // among the closed screens rather than expecting no screen at all.
        await AppHarness.Until(() => app.Screens.Closed.Contains(refused));

        // The backurl value is URL-encoded and followed by '&', so StartsWith pins every parameter
        // up to backurl and leaves the rest of the query unchecked.
        Assert.StartsWith($"{ApiSettings.ProfileHost}?elk_token={Ott}&locale=en&backurl={HttpUtility.UrlEncode(ApiSettings.UpcomingEvents)}&", upcoming.Url);
        Assert.StartsWith($"{ApiSettings.ProfileHost}?elk_token={Ott}&locale=en&backurl={HttpUtility.UrlEncode(ApiSettings.TicketsFootball)}&", football.Url);
        Assert.Contains(refused, app.Screens.Closed);
        Assert.Null(refused.Url);
    }

    [Fact]
    public async Task Job44_club_card_asks_a_guest_to_sign_in_and_opens_the_loyalty_page()
    {
        await using var app = await AppHarness.Start();
        var menu = await MenuRoute.OpenMenu(app);

        // A guest is sent to sign-in, and no web page is created; the count of web screens stays
        // 0.
        await MenuRoute.Tap<AuthV2ViewModel>(app, menu, MenuItemType.ClubCard);
        Assert.Equal(0, app.Count<WebWithHeaderViewModel>());

        await MenuRoute.SignIn();
        var card = await MenuRoute.Tap<WebWithHeaderViewModel>(app, menu, MenuItemType.ClubCard);
        Assert.StartsWith($"{ApiSettings.ProfileHost}?elk_token={Ott}&locale=en&backurl={HttpUtility.UrlEncode(ApiSettings.LoyaltyProgram)}&", card.Url);
    }

    [Fact]
    public async Task Job45_shop_row_opens_the_shop_with_a_one_time_token_when_logged_in()
    {
        await using var app = await AppHarness.Start();
        var menu = await MenuRoute.OpenMenu(app);

        var guest = await MenuRoute.Tap<WebWithHeaderViewModel>(app, menu, MenuItemType.Shop);
        await app.Back(guest);
        await MenuRoute.SignIn();
        var fan = await MenuRoute.Tap<WebWithHeaderViewModel>(app, menu, MenuItemType.Shop);

        // The guest URL is the same format with an empty token, not a different host.
        Assert.Equal(ApiSettings.ShopUrlFormat("", "eng"), guest.Url);
        Assert.Equal(ApiSettings.ShopUrlFormat(Ott, "eng"), fan.Url);
    }

    [Fact]
    public async Task Job46_discount_card_opens_the_discount_site()
    {
        await using var app = await AppHarness.Start();
        var menu = await MenuRoute.OpenMenu(app);

        var plain = await app.Opens<WebWithHeaderViewModel>(() => menu.DiscountCommand.Execute(null));
        // The page cleared the stack, the menu too: the user goes back through the Menu tab.
        menu = await MenuRoute.OpenMenu(app);
        var tagged = await MenuRoute.Tap<WebWithHeaderViewModel>(app, menu, MenuItemType.DiscountCard);

        // The command form opens the bare discount URL with ClearAndPush. The menu row adds
        // tracking parameters: utm_source=android_app first and utm_content=fczapp_menu last.
        Assert.Equal((ApiSettings.DsUrl, NavigationType.ClearAndPush), (plain.Url, plain.VmNavigationType));
        Assert.StartsWith(ApiSettings.DsUrl + "/?utm_source=android_app&", tagged.Url);
        Assert.EndsWith("utm_content=fczapp_menu", tagged.Url);
    }

    [Fact]
    public async Task Job47_sign_in_form_exchanges_the_code_with_its_pkce_verifier()
    {
        await using var app = await AppHarness.Start();
        var menu = await MenuRoute.OpenMenu(app);

        var denied = await app.Opens<AuthV2ViewModel>(() => MenuRoute.Click(app, menu, Resource.Id.menu_user));
        // The page redirects: a refusal closes it, a code signs in.
        MvxMainThread.Run(() => SignInPage(app).Navigate(ApiSettings.RedirectUrl + "?error=access_denied"));
        await AppHarness.Until(() => app.Screens.Closed.Contains(denied));
        Assert.Contains(denied, app.Screens.Closed);

        var auth = await app.Opens<AuthV2ViewModel>(() => MenuRoute.Click(app, menu, Resource.Id.menu_user));
        Assert.StartsWith(ApiSettings.PassHost + "/auth?response_type=code&client_id=", auth.Url);
        await AppHarness.Until(() => SignInPage(app).Url == auth.Url);
        Assert.Equal(auth.Url, SignInPage(app).Url);
        // The sign-in page's own address is not a redirect the page acts on, so CabinetAccess
        // answers Unknown for it.
        Assert.Equal(StopLoadingType.Unknown, auth.CabinetAccess(new Uri(auth.Url)));
        MvxMainThread.Run(() => SignInPage(app).Navigate(ApiSettings.RedirectUrl + "?code=c0de-42"));
        await AppHarness.Until(() => app.Screens.Closed.Contains(auth));

        var exchange = await MenuRoute.Stored(app, "token");
        // The body the app posted to the token path: an authorization_code grant carrying exactly
        // the code from the redirect.
        Assert.Equal(("authorization_code", "c0de-42"), ((string)exchange["grant_type"], (string)exchange["code"]));
        var challenge = HttpUtility.ParseQueryString(new Uri(auth.Url).Query)["code_challenge"];
        // PKCE S256 check: the challenge in the sign-in URL must equal the SHA-256 of the verifier
        // that was sent, in base64url form. Padding '=' is dropped, '+' becomes '-' and '/'
        // becomes '_'.
        var hash = SHA256.HashData(System.Text.Encoding.UTF8.GetBytes((string)exchange["code_verifier"]));
        Assert.Equal(challenge, Convert.ToBase64String(hash).TrimEnd('=').Replace('+', '-').Replace('/', '_'));
        Assert.True(Alive);
        await AppHarness.Until(() => menu.UserItem.Type == MenuItemType.User);
        Assert.Equal("Alex Carter", menu.UserItem.Title);

        // Signed out, the page opens again; its Google button goes to Google's sign-in screen.
        var google = await app.Opens<AuthV2ViewModel>(() => MenuRoute.Click(app, menu, Resource.Id.menu_logout));
        // Set before the button is followed, so the social grant the app sends carries this known
        // code.
        GoogleSignIn.AccountServerAuthCode = "g-4ut4-c0de";
        MvxMainThread.Run(() => SignInPage(app).Navigate("https://auth.sportclub.example/auth/socialite/google"));
        await AppHarness.Until(() => app.Screens.Closed.Contains(google));
        var social = await MenuRoute.Stored(app, "token");
        Assert.Equal(("social", "google", "g-4ut4-c0de"), ((string)social["grant_type"], (string)social["provider"], (string)social["token"]));
        Assert.True(Alive);
    }

    private static ChromeWebView SignInPage(AppHarness app) =>
        app.Activity.SupportFragmentManager.Fragments.OfType<AuthV2Fragment>().Last().View.FindViewById<ChromeWebView>(Resource.Id.webView);

    [Fact]
    public async Task Job48_logout_resends_the_push_token_and_opens_sign_in()
    {
        await using var app = await AppHarness.Start();
        var menu = await MenuRoute.OpenMenu(app);
        await MenuRoute.SignIn();
        await AppHarness.Until(() => menu.UserItem.LogoutVisible && MenuRoute.Row(menu, MenuItemType.MyTickets) != null);
        // The number of push registrations before logout, so the check after logout can require
        // exactly one more.
        var registrations = (await MenuRoute.Stored(app, "v2/push/devices")).Count();

        await app.Opens<AuthV2ViewModel>(() => MenuRoute.Click(app, menu, Resource.Id.menu_logout));
        await AppHarness.Until(() => menu.UserItem.Type == MenuItemType.SignIn);

        Assert.False(Alive);
        Assert.False(menu.UserItem.LogoutVisible);
        Assert.Equal(ViewStates.Gone, app.ScreenOf(menu).View.FindViewById(Resource.Id.menu_logout).Visibility);
        Assert.Null(MenuRoute.Row(menu, MenuItemType.MyTickets));
        var devices = await MenuRoute.Stored(app, "v2/push/devices");
        // Logout registers the device once more with an empty user: if two registrations existed
        // before, three exist after, and the last has userGuid
        // 00000000-0000-0000-0000-000000000000.
        Assert.Equal(registrations + 1, devices.Count());
        Assert.Equal(Guid.Empty.ToString(), (string)devices.Last()["userGuid"]);
    }

    [Fact]
    public async Task Job49_activation_codes_by_email_and_sms_start_the_session()
    {
        await using var app = await AppHarness.Start();
        // The address is saved before the link arrives; the activation request is expected to send
        // it together with the code from the link.
        AppSettings.Email = "alex.carter@mail.example";
        await MenuRoute.OpenMenu(app);
        // The e-mail's link, as the system hands it to the running (single-top) MainActivity.
        var link = new Intent(app.Activity, typeof(MainActivity)).SetAction(Intent.ActionView)
            .SetData(Android.Net.Uri.Parse($"{DeeplinksConst.URL_SCHEME}://{DeeplinksConst.ACTIVATE_URL}?code=7310&type=0")).AddFlags(ActivityFlags.SingleTop);
        app.Activity.StartActivity(link);
        // Successful activation opens a second main screen; its appearance is what the test waits
        // for.
        await AppHarness.Until(() => app.Count<MainViewModel>() == 2);

        var email = await MenuRoute.Stored(app, "activate/email");
        Assert.Equal(("7310", "alex.carter@mail.example"), ((string)email["code"], (string)email["email"]));
        Assert.True(Alive);
        // After activation, both the stored e-mail and its code are cleared.
        Assert.Equal(("", ""), (AppSettings.Email, AppSettings.EmailCode));

        // The session is ended and a phone code is saved. Reopening the menu is expected to send
        // that code, start a new session and open a third main screen.
        Mvx.IoCProvider.Resolve<ISessionService>().Finish();
        AppSettings.Phone = "+79001234567";
        AppSettings.PhoneCode = "5521";
        await MenuRoute.OpenMenu(app);
        await AppHarness.Until(() => app.Count<MainViewModel>() == 3);
        Assert.True(Alive);
        Assert.Equal("5521", (string)(await MenuRoute.Stored(app, "activate/phone"))["code"]);
        Assert.Equal("", AppSettings.PhoneCode);
    }
}
