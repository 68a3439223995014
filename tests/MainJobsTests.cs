/*
 * Drives the home screen feed end to end on a running app. AppHarness starts the app against a
 * local test server seeded with JSON, and each test taps real Android views and then follows the
 * view models and screens that open. FeedSteps gathers the shared moves: waiting for the home
 * blocks, tapping tab bar cells and media pages, reading row texts, signing in with a token from
 * the server, and reading or replacing server data over HTTP. Tests that need different data edit
 * it before Start; tests that change data mid-run post it to the server and then trigger a reload.
 * Screens that open are closed with app.Back, so the next step starts from the home screen.
 */
using System.Text;
using DeviceServices;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels;
using Meldabex.Core.ViewModels.Auth;
using Meldabex.Core.ViewModels.Cabinet;
using Meldabex.Core.ViewModels.Main;
using Meldabex.Core.ViewModels.Main.Frames.Tables;
using Meldabex.Core.ViewModels.Main.Items.ClosestMatch;
using Meldabex.Core.ViewModels.Matches.Match;
using Meldabex.Core.ViewModels.Media.Abstract;
using Meldabex.Core.ViewModels.News;
using Meldabex.Core.ViewModels.News.Items;
using Meldabex.Core.ViewModels.News.NewsContent;
using Meldabex.Core.ViewModels.OnMatch;
using Meldabex.Core.ViewModels.Quiz;
using Meldabex.Core.ViewModels.TabBar;
using Meldabex.Core.ViewModels.TabBar.Items;
using Meldabex.Core.ViewModels.Tables;
using Meldabex.Core.ViewModels.Tables.Items;
using Meldabex.Core.ViewModels.Team;
using Meldabex.Core.ViewModels.Team.Person;
using Meldabex.Core.ViewModels.VideoNews.VideoNewsContent;
using Meldabex.Droid.Phone.Views.Main;
using Meldabex.Droid.Phone.Views.Media;
using Meldabex.Droid.Phone.Base.Controls.SlidingTabs;
using Android.Views;
using Meldabex.Core.ViewModels.Web;
using Meldabex.Droid.Phone;
using Meldabex.Droid.Phone.Converters;
using Android.Widget;
using AndroidX.Fragment.App;
using MvvmCross.DroidX;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.ViewModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Meldabex.Tests;

/// <summary>Steps shared by the tests of jobs 2 to 21 (feed, news, photo and video news).</summary>
internal static class FeedSteps
{
    /// <summary>
    /// One shared client serves every Get and Post; it has no base address because each call builds
    /// the full URL from the current app's server.
    /// </summary>
    private static readonly HttpClient Http = new();

    /// <summary>The start screen once all its blocks have loaded.</summary>
    public static async Task<MainViewModel> Home(AppHarness app)
    {
        // The wait covers every block (news, banners, Club TV items, best players, the selected
        // table and the closest-match position), so no test reads a half-loaded screen.
        var main = await app.Shown<MainViewModel>();
        await AppHarness.Until(() => main.NewsItems != null && main.BannerItems.Count > 0 && main.MeldabexTv.Items != null
                                     && main.BestPlayers.IsAvailable && main.TablesFrameVM.SelectedItem != null
                                     && main.MostClosestMatchPosition != null);
        return main;
    }

    /// <summary>Taps the tab's cell in MainActivity's tab bar; while its screen is on top, each cell's icon shows whether it is the tab selected.</summary>
    public static async Task<T> Tab<T>(AppHarness app, TabType tab) where T : class, IMvxViewModel
    {
        var list = app.Activity.FindViewById<MvxRecyclerView>(Resource.Id.tabView);
        var cells = app.TabBar.Items;
        // The tap goes to the cell whose Type is the requested tab, so the order of cells in the
        // bar does not matter.
        var screen = await app.Opens<T>(() => AppHarness.TapItem(list, cells.Single(i => i.Type == tab)));
        var converter = new TabBarItemValueConverter();
        // The expected icons come from the converter the bar itself uses: for each cell, whether
        // it is the selected tab, turned into an icon resource id.
        var expected = cells.Select(i => (int)converter.Convert(i.Type == tab, typeof(int), i.Type, null)).ToArray();
        // Read together on the main thread: a screen may move on by itself (the menu finishing an activation).
        (bool OnTop, int[] Icons) Now() => MvxMainThread.Run(() => (app.Top == screen,
            cells.Select((_, p) => AppHarness.Views(AppHarness.Row(list, p)).OfType<ImageView>().Single().ImageResourceId).ToArray()));
        // The wait ends when the icons match or when the screen is no longer on top. In the second
        // case the icons are not checked, because another screen has taken over and the bar may
        // show its tab instead.
        await AppHarness.Until(() => Now() is var now && (!now.OnTop || now.Icons.SequenceEqual(expected)));
        var shown = Now();
        if (shown.OnTop)
            Assert.Equal(expected, shown.Icons);
        return screen;
    }

    /// <summary>A page of the Media tab, shown as a user shows it: its content list lays the page out and a
    /// tap on its header selects it. Returns the page's view.</summary>
    public static async Task<View> MediaPage(AppHarness app, BaseMediaTabViewModel tab)
    {
        // Single requires exactly one MediaFragment in the activity, which holds only while the
        // Media tab is shown.
        var tabs = app.Activity.SupportFragmentManager.Fragments.OfType<MediaFragment>().Single().View
            .FindViewById<SlidingTabsView>(Resource.Id.content_sliding_tabs_view);
        var page = AppHarness.RowOf(tabs.ContentRecyclerView, tab);
        // The tap selects the page through the header list, and the wait on IsSelected confirms
        // that the view model followed the view.
        AppHarness.Tap(AppHarness.RowOf(tabs.HeaderRecyclerView, tab));
        await AppHarness.Until(() => tab.IsSelected);
        return page;
    }

    /// <summary>The titles (titleTextView) the rows of a list show, row by row.</summary>
    public static string[] RowTitles(AndroidX.RecyclerView.Widget.RecyclerView list) => Enumerable.Range(0, list.GetAdapter().ItemCount)
        .Select(p => AppHarness.Row(list, p).FindViewById<Android.Widget.TextView>(Resource.Id.titleTextView)?.Text).OfType<string>().ToArray();

    /// <summary>Signs in as the app does once it holds a token.</summary>
    public static async Task SignIn(AppHarness app)
    {
        // The token comes from the test server's token endpoint, and StartByToken must report
        // success or the test stops here.
        var token = (string)(await Get(app, "token"))["access_token"];
        Assert.True(await Mvx.IoCProvider.Resolve<ISessionService>().StartByToken(token, CancellationToken.None));
    }

    /// <summary>Taps a filter button and returns the list of the sheet it opens, its rows showing the categories.</summary>
    public static MvxRecyclerView FilterSheet(View button)
    {
        AppHarness.Tap(button);
        // The sheet is taken to be the most recently shown dialog, which is the one this tap
        // opened.
        var sheet = Android.App.Dialog.Showing.Last();
        return AppHarness.Views(sheet.Window.DecorView).OfType<MvxRecyclerView>().Single();
    }

    /// <summary>The texts a row shows, in the order of its TextViews.</summary>
    public static string[] Texts(View row) => AppHarness.Views(row).OfType<TextView>().Select(t => t.Text).ToArray();

    /// <summary>Types the text into a story screen's comment input and taps the send button beside it.</summary>
    public static void SendComment(View screen, string text)
    {
        // Both lookups use Single, so the screen must hold exactly one text input and exactly one
        // image button.
        AppHarness.Type(AppHarness.Views(screen).OfType<EditText>().Single(), text);
        AppHarness.Tap(AppHarness.Views(screen).OfType<ImageButton>().Single());
    }

    /// <summary>
    /// Get reads the JSON the test server answers at a path, and Post replaces it, so a later load
    /// in the running app sees the new data.
    /// </summary>
    public static async Task<JToken> Get(AppHarness app, string path) =>
        JToken.Parse(await Http.GetStringAsync(app.Server.Url + path));

    public static Task Post(AppHarness app, string path, JToken body) =>
        Http.PostAsync(app.Server.Url + path, new StringContent(body.ToString(), Encoding.UTF8, "application/json"));

    /// <summary>The tests' data with two more closest-match cards: an ended match whose best player has
    /// no vote link (500) and an upcoming one without a broadcast link (504).</summary>
    public static JObject DataWithMoreCards()
    {
        var data = AppHarness.Data();
        var closest = (JArray)data["v2/matches/closest"];
        // New cards are cloned from existing ones so they keep every field a card view model
        // needs; only the id and the changed parts differ.
        var ended = (JObject)closest[0].DeepClone();
        ended["Id"] = "500";
        ended["Gdrive"] = new JObject { ["PlayerName"] = "Samuel Okafor", ["VoteUrl"] = null };
        var upcoming = (JObject)closest[2].DeepClone();
        upcoming["Id"] = "504";
        upcoming.Remove("VideoBroadcastUrl");
        // Inserting the ended card at the front and appending the upcoming one puts the three
        // seeded cards at positions 1 to 3 and the new upcoming card at position 4.
        closest.Insert(0, ended);
        closest.Add(upcoming);
        return data;
    }
}

/// <summary>
/// Each test starts its own app and disposes it at the end. Tests that edit data do so before
/// Start, so the app loads the edited data from its first request.
/// </summary>
public class MainJobsTests
{
    [Fact]
    public async Task Job02_home_shows_every_block_with_a_live_clock_and_refresh_reloads_only_the_matches()
    {
        // The server-clock offset is kept for the process; this start takes it afresh, as a new process would.
        MainViewModel.ServerTimeDiff = null;
        await using var app = await AppHarness.Start();
        var main = await FeedSteps.Home(app);

        // Banners keep server order, and the three closest-match cards are one of each kind:
        // ended, live and upcoming.
        Assert.Equal(new[] { "Win a signed shirt", "Tickets for Eastbrook", "Winter collection" }, main.BannerItems.Select(b => b.Title));
        Assert.Collection(main.ClosestMatches, m => Assert.IsType<ClosestMatchAfterGameItemVm>(m),
            m => Assert.IsType<ClosestMatchInGameItemVm>(m), m => Assert.IsType<ClosestMatchBeforeGameItemVm>(m));
        // Position 1 points at the live card, the second of the three.
        Assert.Equal(1, main.MostClosestMatchPosition);
        Assert.Equal(new[] { "Live: Northport City v Meldabex", "Okafor named player of the month" },
            main.NewsItems.Cast<NewsItemVm>().Select(n => n.Title));
        Assert.Equal(new[] { "201", "202", "203" }, main.MeldabexTv.Items.Select(v => v.Id));
        Assert.Equal("Premier League", main.BestPlayers.ChampionshipName);
        Assert.Equal("Daniel Hale", main.BestPlayers.FocusedPlayer.Model.FullName);
        Assert.Equal(new[] { "Premier League", "National Cup" }, main.TablesFrameVM.SelectedItem.Items.Select(t => t.Tab));

        // The rows show their items: banner pages, news, Club TV, the live card's stadium buttons, table teams.
        var screen = (MainFragment)app.ScreenOf(main);
        // Banner pages are fragments kept by the pager, and the first text on each page is its
        // title.
        Assert.Equal(main.BannerItems.Select(b => b.Title), 
            Enumerable.Range(0, 3).Select(i => FeedSteps.Texts(((Fragment)screen.TopSliderViewPager.LiveItems[i]).View)[0]));
        // A news row shows its title and then its date; the date is read from the same view model,
        // so the check follows its format.
        Assert.Equal(new[] { "Okafor named player of the month", ((NewsItemVm)main.NewsItems[1]).Date }, FeedSteps.Texts(AppHarness.Row(screen.News, 1)));
        Assert.Equal("Okafor's winner from every angle", ((TextView)AppHarness.Row(screen.MeldabexTV, 1)).Text);
        var buttons = AppHarness.Row(screen.MatchSlider, 1).FindViewById<MvxRecyclerView>(Resource.Id.onStadiumButtonsRecyclerView);
        Assert.Equal(((ClosestMatchInGameItemVm)main.ClosestMatches[1]).Buttons.Select(b => b.Name),
            Enumerable.Range(0, buttons.GetAdapter().ItemCount).Select(i => ((TextView)AppHarness.Row(buttons, i)).Text));
        var teams = AppHarness.Row(screen.Tables, 0).FindViewById<MvxRecyclerView>(Resource.Id.tableTeams);
        // The second row of the league table reads position, team name and then two numbers, in
        // that order.
        Assert.Equal(new[] { "2", "Meldabex", "16", "34" }, FeedSteps.Texts(AppHarness.Row(teams, 1)));

        // The live card's clock runs (second half, from the server's time).
        var live = (ClosestMatchInGameItemVm)main.ClosestMatches[1];
        // TimeState can be null or lack a colon until the server time is known. Waiting for a
        // colon skips that state, and waiting for a different value proves the clock ticks.
        await AppHarness.Until(() => live.TimeState?.Contains(':') == true);
        var first = live.TimeState;
        await AppHarness.Until(() => live.TimeState != first);
        // The pattern accepts 52:00 to 90:59, the second-half minutes that the seeded match and
        // the server time yield.
        Assert.Matches("^(5[2-9]|[6-8][0-9]|90):[0-5][0-9]$", live.TimeState);
        Assert.NotEqual(first, live.TimeState);

        // Pull to refresh: the matches are fetched again, the news are not.
        var closest = (JArray)await FeedSteps.Get(app, "v2/matches/closest");
        await FeedSteps.Post(app, "v2/matches/closest", new JArray(closest[0], closest[1]));
        await FeedSteps.Post(app, "v2/news", new JArray(new JObject { ["ID"] = "99", ["Title"] = "Breaking", ["Type"] = 0 }));
        var refresh = AppHarness.Views(screen.View).OfType<MvxSwipeRefreshLayout>().Single();
        // The command runs on the main thread, as a user's pull would, and Refreshing must already
        // be true when it returns.
        MvxMainThread.Run(() => refresh.RefreshCommand.Execute(null));
        Assert.True(refresh.Refreshing);
        await AppHarness.Until(() => !refresh.Refreshing);

        // Two cards in both the view model and the adapter show the matches were reloaded; two
        // news items, where the server now holds one, show the news were not.
        Assert.Equal((2, 2), (main.ClosestMatchesCount, screen.MatchSlider.GetAdapter().ItemCount));
        Assert.Equal(2, main.NewsItems.Count);
    }

    [Fact]
    public async Task Job03_a_banner_opens_its_deeplink_or_its_web_link_and_one_with_neither_does_nothing()
    {
        // Two banners are appended: one with no links, which must do nothing, and one with a
        // deeplink and then a web link, which its page shows as a list.
        var data = AppHarness.Data();
        ((JArray)data["v2/banners/main"]).Add(new JObject { ["Title"] = "Season greetings", ["Links"] = new JArray() });
        ((JArray)data["v2/banners/main"]).Add(new JObject { ["Title"] = "Match day", ["Links"] = new JArray(
            new JObject { ["Deeplink"] = "news://id=4" }, new JObject { ["ExternalLink"] = "https://tickets.club.example/" }) });
        await using var app = await AppHarness.Start(data);
        var main = await FeedSteps.Home(app);
        var pager = ((MainFragment)app.ScreenOf(main)).TopSliderViewPager;
        void TapBanner(int i) => AppHarness.Tap(((Fragment)pager.LiveItems[i]).View);

        // The first three seeded banners open the quiz, a match and a web link, in that order;
        // app.Back returns home after each screen.
        await app.Back(await app.Opens<QuizViewModel>(() => TapBanner(0)));
        await app.Back(await app.Opens<MatchViewModel>(() => TapBanner(1)));
        TapBanner(2);
        // Web links are checked through the harness's browser log rather than through a screen.
        Assert.Equal(new[] { "https://www.shop.club.example/winter/" }, AppHarness.Logged("browser"));

        var shown = app.Screens.Shown.Count;
        // The banner without links must neither open a screen nor add a browser entry, which the
        // short wait and both counts check.
        TapBanner(3);
        await Task.Delay(300);
        Assert.Equal(shown, app.Screens.Shown.Count);
        Assert.Single(AppHarness.Logged("browser"));

        // A banner's links: the first opens its deeplink, the second its web page.
        var links = AppHarness.List(((Fragment)pager.LiveItems[4]).View, main.BannerItems[4].Items);
        await app.Back(await app.Opens<NewsContentPageViewModel>(() => AppHarness.TapRow(links, 0)));
        AppHarness.TapRow(links, 1);
        // The web link is at index 1 because the web banner tapped earlier logged the first entry.
        Assert.Equal("https://tickets.club.example/", AppHarness.Logged("browser")[1]);
    }

    [Fact]
    public async Task Job04_a_carousel_card_opens_its_match()
    {
        await using var app = await AppHarness.Start();
        var main = await FeedSteps.Home(app);
        var screen = (MainFragment)app.ScreenOf(main);

        // Cards 0 and 2 are the ended and the upcoming card, and each opens the match against its
        // own opponent once InfoSection has loaded.
        foreach (var (card, opponent) in new[] { (0, "RIV"), (2, "EAS") })
        {
            var match = await app.Opens<MatchViewModel>(() => AppHarness.TapRow(screen.MatchSlider, card));
            await AppHarness.Until(() => match.InfoSection != null);
            Assert.Equal(opponent, match.InfoSection.OnTheRoadTeam.Name);
            await app.Back(match);
        }
    }

    [Fact]
    public async Task Job05_an_ended_match_card_opens_its_stats_its_review_and_the_best_player_vote()
    {
        // One more ended card, without a best player: it shows no vote.
        var data = FeedSteps.DataWithMoreCards();
        // The extra card is cloned from the seeded live card with its best-player block removed,
        // and it lands at position 5, after the cards DataWithMoreCards adds.
        var noPlayer = (JObject)data["v2/matches/closest"][1].DeepClone();
        noPlayer.Remove("Gdrive");
        ((JArray)data["v2/matches/closest"]).Add(noPlayer);
        await using var app = await AppHarness.Start(data);
        var main = await FeedSteps.Home(app);
        var slider = ((MainFragment)app.ScreenOf(main)).MatchSlider;
        var card = AppHarness.Row(slider, 1);
        // Vote finds the only button on a card, which is the best player's vote.
        Button Vote(int position) => AppHarness.Views(AppHarness.Row(slider, position)).OfType<Button>().Single();

        // Tapping stats opens the match with a tab already chosen, and the assert below expects
        // index 2.
        var match = await app.Opens<MatchViewModel>(() => AppHarness.Tap(card.FindViewById(Resource.Id.item_vh_closest_match_btn_stats)));
        await AppHarness.Until(() => match.DataLoaded);
        Assert.Equal("RIV", match.InfoSection.OnTheRoadTeam.Name);
        Assert.Equal(2, match.SelectedTabIndex);
        await app.Back(match);

        // The review button opens the video page, and its URL shows which video the card picked.
        var review = await app.Opens<VideoNewsContentViewModel>(() => AppHarness.Tap(card.FindViewById(Resource.Id.item_vh_closest_match_btn_review)));
        await AppHarness.Until(() => review.VideoUrl != null);
        Assert.Equal("https://video.club.example/201.mp4", review.VideoUrl);
        await app.Back(review);

        // The best player's vote: on the cards that have one, a player without a vote link does nothing.
        Assert.Equal(("Daniel Hale", ViewStates.Visible), (Vote(1).Text, Vote(1).Visibility));
        Assert.Equal(("Samuel Okafor", ViewStates.Visible), (Vote(0).Text, Vote(0).Visibility));
        Assert.Equal(ViewStates.Gone, Vote(5).Visibility);
        // Both buttons are tapped, but only the player with a vote link adds a browser entry, so
        // the log holds exactly one link.
        AppHarness.Tap(Vote(0));
        AppHarness.Tap(Vote(1));
        await AppHarness.Until(() => AppHarness.Logged("browser").Length > 0);
        Assert.Equal(new[] { "https://club.example/vote/501/" }, AppHarness.Logged("browser"));
    }

    [Fact]
    public async Task Job06_an_upcoming_card_opens_its_broadcast_and_one_without_a_link_does_nothing()
    {
        await using var app = await AppHarness.Start(FeedSteps.DataWithMoreCards());
        var main = await FeedSteps.Home(app);
        // The upcoming cards come in feed order: the seeded one first, then the one
        // DataWithMoreCards adds without a broadcast link.
        var upcoming = main.ClosestMatches.OfType<ClosestMatchBeforeGameItemVm>().ToArray();
        var slider = ((MainFragment)app.ScreenOf(main)).MatchSlider;
        void TapBroadcast(ClosestMatchBeforeGameItemVm card) => AppHarness.Tap(AppHarness.RowOf(slider, card).FindViewById(Resource.Id.translationsButton));

        // The broadcast link opens inside the app as a web page with a header title, not in the
        // browser.
        var web = await app.Opens<WebWithHeaderViewModel>(() => TapBroadcast(upcoming[0]));
        Assert.Equal("https://club.example/club/calendar/broadcasts/", web.Url);
        Assert.Equal("BROADCASTS", web.ViewModelTitle);
        await app.Back(web);

        var shown = app.Screens.Shown.Count;
        // TranslationsAvailable is false for the card whose broadcast link was removed, and
        // tapping its button must open nothing.
        Assert.False(upcoming[1].TranslationsAvailable);
        TapBroadcast(upcoming[1]);
        await Task.Delay(300);
        Assert.Equal(shown, app.Screens.Shown.Count);
    }

    [Fact]
    public async Task Job07_my_tickets_asks_to_sign_in_first_and_stadium_buttons_follow_their_links()
    {
        await using var app = await AppHarness.Start();
        var main = await FeedSteps.Home(app);
        var live = (ClosestMatchInGameItemVm)main.ClosestMatches[1];
        Assert.True(live.HasTicket);
        var card = AppHarness.Row(((MainFragment)app.ScreenOf(main)).MatchSlider, 1);
        var tickets = card.FindViewById(Resource.Id.yourTicketsButton);
        var buttons = card.FindViewById<MvxRecyclerView>(Resource.Id.onStadiumButtonsRecyclerView);

        // Before sign-in the tickets button leads to the auth screen; after SignIn the same button
        // opens the cabinet.
        await app.Back(await app.Opens<AuthV2ViewModel>(() => AppHarness.Tap(tickets)));
        await FeedSteps.SignIn(app);
        await app.Back(await app.Opens<CabinetV2ViewModel>(() => AppHarness.Tap(tickets)));

        // Stadium buttons are looked up by name in the card's Buttons and tapped through their
        // rows in the inner list. One opens a web page and the other the at-match screen.
        var howToGet = live.Buttons.Single(b => b.Name == "How to get there");
        var web = await app.Opens<WebWithHeaderViewModel>(() => AppHarness.TapItem(buttons, howToGet));
        Assert.Equal("https://hello.club.example/how-to-get/", web.Url);
        await app.Back(web);
        var stadium = live.Buttons.Single(b => b.Name == "At the stadium");
        await app.Opens<OnMatchViewModel>(() => AppHarness.TapItem(buttons, stadium));
    }

    [Fact]
    public async Task Job08_best_players_switch_category_open_a_player_and_all_stats_and_a_failed_load_does_nothing()
    {
        // An extra scorer is added to the first category; the test expects tapping them to open no
        // screen and raise no alert, so the failed load stays silent.
        var data = AppHarness.Data();
        ((JArray)data["v2/best_players"][0]["Scorers"]).Add(new JObject { ["Id"] = "999", ["FullName"] = "Unknown Trialist", ["Actions"] = "1", ["Order"] = 3 });
        await using var app = await AppHarness.Start(data);
        var main = await FeedSteps.Home(app);
        var frame = main.BestPlayers;

        // The category tabs and the player rows of the main screen.
        var screen = app.Activity.SupportFragmentManager.Fragments.OfType<MainFragment>().Single();
        // The tab strip's labels must equal the frame's category tabs, in the same order.
        Assert.Equal(frame.CategoryItems.Select(c => c.Tab), Enumerable.Range(0, screen.BestPlayersTabs.TabCount).Select(i => screen.BestPlayersTabs.GetTabAt(i).Text));
        Assert.Equal(3, frame.CategoryItems.Count);
        // The asserts after each tab select and each scroll do not wait, so the frame must update
        // its Items and focused player at once.
        screen.BestPlayersTabs.GetTabAt(1).Select();
        Assert.Equal(new[] { "Luke Adams", "Samuel Okafor" }, frame.Items.Select(p => p.Model.FullName));
        // A swipe of the strip to the second card focuses its player; a new category starts from its first.
        MvxMainThread.Run(() => screen.BestPlayers.SmoothScrollToPosition(1));
        Assert.Equal("Samuel Okafor", frame.FocusedPlayer.Model.FullName);
        screen.BestPlayersTabs.GetTabAt(2).Select();
        Assert.Equal("Ivan Petrov", frame.FocusedPlayer.Model.FullName);

        // The row is tapped in the third category, which is still selected from above.
        var person = await app.Opens<PersonViewModel>(() => AppHarness.TapRow(screen.BestPlayers, 1));
        Assert.Equal("302", person.Model.Id);
        await app.Back(person);

        screen.BestPlayersTabs.GetTabAt(0).Select();
        var shown = app.Screens.Shown.Count;
        // Back on the first category, the added scorer is tapped by item rather than by position.
        AppHarness.TapItem(screen.BestPlayers, frame.Items.Single(p => p.Model.Id == "999"));
        await Task.Delay(300);
        Assert.Equal(shown, app.Screens.Shown.Count);
        Assert.Empty(AppHarness.Logged("alert"));

        // All stats is found by the label text the frame supplies, so the lookup follows the
        // localized text.
        var allStats = AppHarness.Labelled(screen.View, frame.AllStatsText);
        await app.Opens<TeamViewModel>(() => AppHarness.Tap(allStats));
    }

    [Fact]
    public async Task Job09_club_tv_plays_the_tapped_video_and_the_match_review_plays_the_focused_one()
    {
        await using var app = await AppHarness.Start();
        var main = await FeedSteps.Home(app);
        var tv = main.MeldabexTv;

        var screen = (MainFragment)app.ScreenOf(main);
        var strip = screen.MeldabexTV;
        // Tapping row 1 of the strip opens that row's video, and the title check shows the row
        // maps to its own item.
        var video = await app.Opens<VideoNewsContentViewModel>(() => AppHarness.TapRow(strip, 1));
        await AppHarness.Until(() => video.VideoUrl != null);
        Assert.Equal("Okafor's winner from every angle", video.Title);
        await app.Back(video);

        // A swipe of the strip to the third card focuses it: the match review plays that video.
        MvxMainThread.Run(() => strip.SmoothScrollToPosition(2));
        Assert.Contains("Hale: we wanted it more", FeedSteps.Texts(screen.View));
        var review = AppHarness.Labelled(screen.View, tv.MatchReviewText);
        video = await app.Opens<VideoNewsContentViewModel>(() => AppHarness.Tap(review));
        await AppHarness.Until(() => video.VideoUrl != null);
        Assert.Equal("https://video.club.example/203.mp4", video.VideoUrl);
    }

    [Fact]
    public async Task Job10_the_table_snippet_opens_the_full_table_and_a_match()
    {
        await using var app = await AppHarness.Start();
        var main = await FeedSteps.Home(app);
        var snippet = main.TablesFrameVM.SelectedItem;
        // The first group in the selected snippet is the league table, and its teams come in table
        // order.
        var league = Assert.IsType<TableTeamGroupItemVm>(snippet.Items[0]);
        Assert.Equal(new[] { "Northport City", "Meldabex", "Harbour Rovers", "Riverside United", "Westfield Town" },
            league.Items.Cast<TablesTeamItemVm>().Select(t => t.Name));

        // Each group card shows its title and the all-table button, which opens the full table of its tournament.
        var tables = ((MainFragment)app.ScreenOf(main)).Tables;
        // AllTable checks that the card shows the group's title before returning its all-table
        // button, so the tap cannot land on the wrong card.
        TextView AllTable(int card, string title)
        {
            var row = AppHarness.Row(tables, card);
            Assert.Contains(title, FeedSteps.Texts(row));
            return AppHarness.Labelled(row, league.AllTableText);
        }
        var table = await app.Opens<TablesViewModel>(() => AppHarness.Tap(AllTable(0, "Premier League")));
        // The full table opens for team 1 and the league's tournament id.
        Assert.Equal(("1", "pl27"), (table.TeamId, table.TournamentId));
        await app.Back(table);

        // The full table cleared the screens below it (ClearAndPush): the user goes to the home tab again.
        await FeedSteps.Tab<MainViewModel>(app, TabType.Main);
        // Views and view models read before the full table are stale, so the home blocks, the
        // snippet and the table list are all fetched again.
        main = await FeedSteps.Home(app);
        snippet = main.TablesFrameVM.SelectedItem;
        var cup = Assert.IsType<TableMatchGroupItemVm>(snippet.Items[1]);
        tables = ((MainFragment)app.ScreenOf(main)).Tables;
        // Tapping the second card selects the cup group in the snippet, which lays out its match
        // list.
        AppHarness.TapRow(tables, 1);
        Assert.Same(cup, snippet.SelectedItem);
        var matches = AppHarness.Row(tables, 1).FindViewById<MvxRecyclerView>(Resource.Id.tableMatches);
        // A cup match row reads date, home team name and away team code.
        Assert.Equal(new[] { "2 December 2026", "Meldabex", "WES" }, FeedSteps.Texts(AppHarness.Row(matches, 0)));
        var match = await app.Opens<MatchViewModel>(() => AppHarness.TapRow(matches, 0));
        await AppHarness.Until(() => match.InfoSection != null);
        Assert.Equal("WES", match.InfoSection.OnTheRoadTeam.Name);
        await app.Back(match);
        // The cup's all-table button opens the full table on the cup tournament. The pager must
        // then select the cup page and hold the same object as the view model's SelectedItem.
        table = await app.Opens<TablesViewModel>(() => AppHarness.Tap(AllTable(1, "National Cup")));
        Assert.Equal(("1", "cup27"), (table.TeamId, table.TournamentId));
        // The full table shows the cup's page.
        var pager = app.ScreenOf(table).View.FindViewById<Meldabex.Droid.Phone.Base.Controls.MvxViewPager>(Resource.Id.viewpager);
        await AppHarness.Until(() => (pager.SelectedItem as TournamentItemVm)?.Tab == "National Cup");
        Assert.Same(table.SelectedItem, pager.SelectedItem);
    }

    [Fact]
    public async Task Job11_a_home_news_item_opens_at_its_page_and_all_news_opens_the_list()
    {
        await using var app = await AppHarness.Start();
        var main = await FeedSteps.Home(app);
        var screen = (MainFragment)app.ScreenOf(main);

        // Each of the two home news items opens the pages screen at its own index, with both items
        // loaded.
        for (var i = 0; i < 2; i++)
        {
            var pages = await app.Opens<NewsContentsPagesViewModel>(() => AppHarness.TapRow(screen.News, i));
            await AppHarness.Until(() => pages.Items.Count == 2);
            Assert.Equal(i, pages.CurrentPage);
            Assert.Equal(((NewsItemVm)main.NewsItems[i]).Title, pages.Items[pages.CurrentPage].Title);
            await app.Back(pages);
        }

        // The all-news button is clicked through PerformClick, not through a harness tap.
        Assert.Equal("ALL NEWS", screen.AllNews.Text);
        var news = await app.Opens<NewsViewModel>(() => screen.AllNews.PerformClick());
        await AppHarness.Until(() => news.Items.Count > 0);
        var first = news.Items.OfType<NewsItemVm>().First();
        Assert.Equal("Okafor named player of the month", first.Title);
        // List finds the screen's list bound to news.Items, and the first item's row shows its
        // title and date.
        var list = AppHarness.List(app.ScreenOf(news).View, news.Items);
        Assert.Equal(new[] { first.Title, first.Date }, FeedSteps.Texts(AppHarness.RowOf(list, first)));
        // Opening from the full list lands on the tapped item's page, which the title confirms.
        var article = await app.Opens<NewsContentsPagesViewModel>(() => AppHarness.TapItem(list, first));
        await AppHarness.Until(() => article.Items.Count > 0);
        Assert.Equal(first.Title, article.Items[article.CurrentPage].Title);
    }
}
