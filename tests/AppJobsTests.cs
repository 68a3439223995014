/*
 * End-to-end tests of single app jobs, each driven the way a user would drive it. Every test
 * starts the app through AppHarness against the backend data, opens a screen by a deeplink or a
 * menu row, and then works its views on the main thread. It then checks the view models, the views
 * and, through MenuRoute.Stored, what the server received. The deeplink service comes from the
 * MvvmCross container, so it can only be resolved after AppHarness.Start has run the app's setup.
 * Disposing the harness at the end of each test fails it if the app logged a failure meanwhile.
 */
using ConnectionBase.Services;
using Meldabex.Core.ViewModels.Main;
using Meldabex.Core.Resources.Global;
using Meldabex.Core.Resources.Menu;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Cabinet;
using Meldabex.Core.ViewModels.Cabinet.Settings;
using Meldabex.Core.ViewModels.CurrentMatch;
using Meldabex.Core.ViewModels.Matches;
using Meldabex.Core.ViewModels.Matches.Items;
using Meldabex.Core.ViewModels.Matches.Match;
using Meldabex.Core.ViewModels.Menu.Items;
using Meldabex.Core.ViewModels.Menu.Models;
using Meldabex.Core.ViewModels.News.NewsContent;
using Meldabex.Core.ViewModels.Quiz;
using Meldabex.Core.ViewModels.Quiz.Pages;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Core.ViewModels.Search;
using Meldabex.Core.ViewModels.Team.Person;
using Meldabex.Core.ViewModels.Web;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Meldabex.Droid.Phone;
using Meldabex.Droid.Phone.Controls;
using AndroidX.AppCompat.Widget;
using Meldabex.Droid.Phone.Views.Cabinet;
using Meldabex.Droid.Phone.Views.Quiz;
using Meldabex.Droid.Phone.Views.Search;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.DroidX.RecyclerView;
using Xunit;

namespace Meldabex.Tests;

public class AppJobsTests
{
    /// <summary>
    /// Runs the navigation on the calling thread; Job64 uses this directly, while Tap below wraps
    /// it in MvxMainThread.Run as a tapped link would.
    /// </summary>
    private static void Follow(string deeplink) => Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>().NavigateTo(deeplink);

    /// <summary>Follows a link tapped on the screen: on the main thread.</summary>
    private static void Tap(string deeplink) => MvxMainThread.Run(() => Follow(deeplink));

    /// <summary>
    /// Checks that the quiz screen refuses to move on while a page's answer is incomplete, and that
    /// the three answers reach the server in one submission.
    /// </summary>
    [Fact]
    public async Task Job59_quiz_blocks_incomplete_answers_and_sends_all_three()
    {
        await using var app = await AppHarness.Start();
        // A quiz that fails to load still counts as shown, because Opens only compares the count
        // of QuizViewModel screens before and after the tap.
        var failed = await app.Opens<QuizViewModel>(() => Tap("quiz://id=9"));
        Assert.Equal(new[] { GlobalResources.FailToLoadData }, AppHarness.Logged("alert"));
        // Until returns quietly after five seconds, so this only waits for the failed screen to
        // close itself before the next quiz opens.
        await AppHarness.Until(() => app.Screens.Closed.Contains(failed));

        var quiz = await app.Opens<QuizViewModel>(() => Tap("quiz://id=1"));
        // The pages fill in as the quiz loads; casting Pages[0..2] before all three exist would
        // throw.
        await AppHarness.Until(() => quiz.Pages.Count == 3);
        // The quiz screen: a pager page per question, the page shown follows the button.
        var screen = app.ScreenOf(quiz).View;
        var pager = screen.FindViewById<NonSwipeableMvxViewPager>(Resource.Id.viewpager);
        var next = screen.FindViewById(Resource.Id.doneButton);
        // Reads the pager's current fragment on every call, so Question and Answers follow the
        // page the button moves to.
        View Page() => ((AndroidX.Fragment.App.Fragment)pager.LiveItems[pager.CurrentItem]).View;
        string Question() => Page().FindViewById<TextView>(Resource.Id.titleTextView).Text;
        MvxRecyclerView Answers() => Page().FindViewById<MvxRecyclerView>(Resource.Id.recyclerView);

        var single = (QuizSingleSelectListVM)quiz.Pages[0];
        Assert.Equal((single.Question, single.Items), (Question(), Answers().ItemsSource));
        // A tap with no answer chosen must leave the quiz on its first page.
        AppHarness.Tap(next);
        AppHarness.TapItem(Answers(), single.Items[2]);
        AppHarness.Tap(next);
        // Both taps above were refused: the third answer alone does not complete the page, so the
        // counter still reads 1/3 and the pager is still at position 0.
        Assert.Equal(("1/3", 0), (screen.FindViewById<TextView>(Resource.Id.CountTextView).Text, pager.CurrentItem));
        // The third answer's row carries a text field; the text reaches the answer through the
        // row's binding, and the server later receives Id 3 with this Value.
        AppHarness.Type(AppHarness.Views(AppHarness.Row(Answers(), 2)).OfType<EditText>().Single(), "The goalkeeper");
        AppHarness.Tap(next);

        var multiple = (QuizMultiSelectListVM)quiz.Pages[1];
        Assert.Equal(multiple.Question, Question());
        AppHarness.TapItem(Answers(), multiple.Items[0]);
        AppHarness.TapItem(Answers(), multiple.Items[1]);
        AppHarness.Tap(next);
        var text = (QuizTextVM)quiz.Pages[2];
        Assert.Equal(text.Question, Question());
        // On the empty text page, this tap leaves the quiz on its last page; only the typed
        // details let the next tap send the answers and close the screen.
        AppHarness.Tap(next);
        Assert.True(quiz.LastPage);
        AppHarness.Type(Page().FindViewById<EditText>(Resource.Id.detailsEditText), "More food stalls");
        AppHarness.Tap(next);
        await AppHarness.Until(() => app.Screens.Closed.Contains(quiz));

        // Single fails if the quiz posted its answers more than once or not at all.
        var sent = Assert.Single(await MenuRoute.Stored(app, "v2/quiz/1/answers"))["Answers"];
        Assert.Equal(("3", "The goalkeeper"), ((string)sent[0]["Values"][0]["Id"], (string)sent[0]["Values"][0]["Value"]));
        Assert.Equal(new[] { "4", "5" }, sent[1]["Values"].Select(v => (string)v["Id"]));
        Assert.Equal("More food stalls", (string)sent[2]["Value"]);
    }

    [Fact]
    public async Task Job60_search_lists_results_newest_first_switches_category_and_opens_results()
    {
        await using var app = await AppHarness.Start();
        var menu = await MenuRoute.OpenMenu(app);
        // The query typed into the menu's search row is searched on the keyboard's search key.
        var row = AppHarness.RowOf(app.ScreenOf(menu).View.FindViewById<MvxRecyclerView>(Resource.Id.menu_recycler), MenuRoute.Row(menu, MenuItemType.Search));
        var field = row.FindViewById<EditText>(Resource.Id.search_edit_text);
        AppHarness.Type(field, "Hale");

        // The search key is sent through OnEditorAction on the main thread, as the keyboard would
        // send it.
        var search = await app.Opens<SearchResultViewModel>(() => MvxMainThread.Run(() => field.OnEditorAction(ImeAction.Search)));
        Assert.Equal("Hale", search.SearchText);
        Assert.Equal(new[] { "NEWS", "MEDIA", "MATCHES", "PODCASTS", "PEOPLE" }, search.SearchCategories.Select(c => c.CategoryText));
        Assert.Equal(new[] { "MatchItemVM", "NewsItemVm", "VideoNewsItemVm", "NewsItemVm", "EpisodeItemViewModel", "PersonSearchViewModel", "PersonSearchViewModel" },
            search.SearchResultItems.Select(i => i.GetType().Name));

        // A tap on a category row, and the field's search key, each search again: new results replace the shown ones.
        async Task Searched(Action tap)
        {
            var before = search.SearchResultItems[0];
            tap();
            await AppHarness.Until(() => search.SearchResultItems.Count == 7 && !search.SearchResultItems.Contains(before));
            Assert.DoesNotContain(before, search.SearchResultItems);
        }
        var categories = app.ScreenOf(search).View.FindViewById<MvxRecyclerView>(Resource.Id.searchCategoriesRecyclerView);
        // Held weakly, so that the test itself does not keep the replaced episode row alive.
        var episode = new WeakReference(search.SearchResultItems.OfType<EpisodeItemViewModel>().Single());
        // Row 4 is PODCASTS, whose Type is 5, as the check two lines below shows.
        await Searched(() => AppHarness.TapRow(categories, 4));
        // The replaced episode row is not kept alive by the podcasts manager it listens to.
        await AppHarness.Until(() => { GC.Collect(); GC.WaitForPendingFinalizers(); return !episode.IsAlive; });
        Assert.False(episode.IsAlive);
        Assert.Equal(new[] { 5 }, search.SearchCategories.Where(c => c.IsSelected).Select(c => c.Type));
        // Only the fifth row, the selected category, shows its indicator.
        Assert.Equal(new[] { false, false, false, false, true }, Enumerable.Range(0, 5)
            .Select(i => AppHarness.Row(categories, i).FindViewById(Resource.Id.selectedIndicatorView).Visibility == ViewStates.Visible));
        // A query typed into the screen's field is the one searched.
        var query = app.ScreenOf(search).View.FindViewById<EditText>(Resource.Id.searchEditText);
        AppHarness.Type(query, "Riverside");
        // The typed text reaches SearchText through binding before any search runs.
        Assert.Equal("Riverside", search.SearchText);
        await Searched(() => MvxMainThread.Run(() => query.OnEditorAction(ImeAction.Search)));
        Assert.Equal(7, search.SearchResultItems.Count);

        // The screen's result rows open the results; back to the results after each.
        var results = app.ScreenOf(search).View.FindViewById<MvxRecyclerView>(Resource.Id.searchResultRecyclerView);
        var found = (MatchItemVM)search.SearchResultItems[0];
        Assert.Equal(new[] { found.MatchDate, found.HomeTeam.Name, found.OnTheRoadTeam.Name }, FeedSteps.Texts(AppHarness.Row(results, 0)));
        // Row 5 is the first of the two person results, shown as a bare TextView.
        Assert.Equal("Daniel Hale", ((TextView)AppHarness.Row(results, 5)).Text);
        // Back waits until each opened screen's fragment is removed, so the next Opens counts only
        // the screen its own tap opens.
        await app.Back(await app.Opens<NewsContentsPagesViewModel>(() => AppHarness.TapRow(results, 1)));
        await app.Back(await app.Opens<MatchViewModel>(() => AppHarness.TapRow(results, 0)));
        var person = await app.Opens<PersonViewModel>(() => AppHarness.TapRow(results, 5));
        Assert.Equal("Daniel Hale", person.Model.FullName);
    }

    [Fact]
    public async Task Job61_language_switch_changes_the_strings_and_returns_to_main()
    {
        await using var app = await AppHarness.Start();
        var menu = await MenuRoute.OpenMenu(app);
        var settings = await MenuRoute.Tap<SettingsV2ViewModel>(app, menu, MenuItemType.Settings);
        // Read while the app is still in English, to compare after switching languages and
        // switching back.
        var english = MenuResources.Shop;

        // The header's language card opens the language dialog; the user picks a language in it.
        async Task Pick(SettingsV2ViewModel screen, int language)
        {
            var list = app.ScreenOf(screen).View.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView);
            AppHarness.Tap(AppHarness.Row(list, 0).FindViewById(Resource.Id.langCardView));
            await AppHarness.Until(() => Dialog.Showing.OfType<AlertDialog>().Any());
            var dialog = Dialog.Showing.OfType<AlertDialog>().Single();
            Assert.Equal(screen.Languages.Select(l => l.Name), dialog.Items);
            MvxMainThread.Run(() => dialog.ChooseItem(language));
        }

        // Index 0 is Russian here: choosing it closes the settings, returns to the main screen and
        // sets the connection's Accept-Language to ru-RU.
        await Pick(settings, 0);
        await AppHarness.Until(() => app.Top is MainViewModel);
        var russian = MenuResources.Shop;
        Assert.IsType<MainViewModel>(app.Top);
        Assert.Contains(settings, app.Screens.Closed);
        Assert.Equal("ru-RU", Mvx.IoCProvider.Resolve<IConnectionService>().Headers["Accept-Language"]);

        // Back to English from the settings, opened again from the menu; the current language changes nothing.
        menu = await MenuRoute.OpenMenu(app);
        settings = await MenuRoute.Tap<SettingsV2ViewModel>(app, menu, MenuItemType.Settings);
        // Index 0 is now the current language, so choosing it leaves the settings screen on top.
        await Pick(settings, 0);
        Assert.Same(settings, app.Top);
        // Index 1 switches back to English; the resource string then matches its first reading
        // again.
        await Pick(settings, 1);
        await AppHarness.Until(() => app.Top is MainViewModel);
        Assert.IsType<MainViewModel>(app.Top);
        Assert.NotEqual(english, russian);
        Assert.Equal(english, MenuResources.Shop);
    }

    [Fact]
    public async Task Job62_notification_event_toggles_are_saved_and_hidden_when_the_os_blocks_them()
    {
        await using var app = await AppHarness.Start();
        var menu = await MenuRoute.OpenMenu(app);
        var settings = await MenuRoute.Tap<SettingsV2ViewModel>(app, menu, MenuItemType.Settings);
        Assert.Equal(new[] { "GOALS", "LINE-UPS", "CLUB NEWS" }, settings.NotificationItems.Select(i => i.Name));

        // The switches of the screen's rows (the language header comes first).
        var list = app.ScreenOf(settings).View.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView);
        // Rows are offset by one because the language header is row 0.
        Assert.Equal("LINE-UPS", AppHarness.Row(list, 2).FindViewById<TextView>(Resource.Id.titleTextView).Text);
        // Each toggle saves the list in the background: the user toggles the next once the server holds it.
        foreach (var (row, expected) in new[] { (1, new[] { false, true, false }), (3, new[] { false, true, true }) })
        {
            AppHarness.Row(list, row).FindViewById<SwitchCompat>(Resource.Id.notificationSwitch).Toggle();
            bool[] stored = null;
            // Polls the server every 50 ms, up to 100 times. stored starts as null, so the loop
            // reads the server at least once before comparing.
            for (var i = 0; i < 100 && !(stored?.SequenceEqual(expected) ?? false); i++, await Task.Delay(50))
                stored = (await MenuRoute.Stored(app, "v2/notifications/events")).Select(e => (bool)e["Enabled"]).ToArray();
            Assert.Equal(expected, stored);
        }

        // The header's switch turns the notifications off: the system settings open and the list keeps only the header.
        MvxMainThread.Run(() => AppHarness.Views(AppHarness.Row(list, 0)).OfType<SwitchCompat>().Single().Toggle());
        Assert.False(settings.NotificationEnabled);
        Assert.Empty(settings.NotificationItems);
        Assert.Equal(1, list.GetAdapter().ItemCount);
        // Turning the switch off opens the system settings, logged as a single "activity" entry.
        Assert.Single(AppHarness.Logged("activity"));

        // In the system settings the user turns the app's notifications off, then on again, coming
        // back to the app each time (MainActivity, single top, is paused and resumed with its screens).
        var system = (NotificationManager)app.Activity.GetSystemService("notification");
        foreach (var enabled in new[] { false, true })
        {
            // Setting this flag plays the user's choice in the system settings before the app
            // comes back to the front.
            system.AreNotificationsEnabled = enabled;
            app.Activity.StartActivity(new Intent(app.Activity, typeof(MainActivity)).SetFlags(ActivityFlags.SingleTop));
            // The list changes on the main thread, once the work running there is done.
            await AppHarness.Until(() => settings.NotificationItems.Count == (enabled ? 3 : 0));
            // Notifications turned off leave no event rows; turned back on, all three rows return.
            Assert.Equal((enabled, enabled ? 3 : 0), (settings.NotificationEnabled, settings.NotificationItems.Count));
        }
    }

    [Fact]
    public async Task Job63_webview_link_opens_its_page_and_a_token_page_only_when_logged_in()
    {
        await using var app = await AppHarness.Start();
        // The page address is percent-encoded in the url parameter; RequiresOttStr marks the page
        // as one that needs a one-time token.
        const string cabinet = "webview://url=https%3A%2F%2Fprofile.club.example%2Felk%2Fsettings&title=Settings&RequiresOttStr=True";

        var page = await app.Opens<WebWithHeaderViewModel>(() => Tap("webview://url=https%3A%2F%2Fclub.example%2Fclub%2Fhistory%2F&title=History"));
        // The address is decoded and the title upper-cased.
        Assert.Equal(("https://club.example/club/history/", "HISTORY"), (page.Url, page.ViewModelTitle));
        await app.Back(page);

        // Logged out, the token page loads nothing: its view model closes itself while it loads, before the presenter shows it.
        var guest = await app.Opens<WebWithHeaderViewModel>(() => Tap(cabinet));
        // Logged out, Url stays null.
        Assert.Null(guest.Url);
        await app.Back(guest);

        await MenuRoute.SignIn();
        var fan = await app.Opens<WebWithHeaderViewModel>(() => Tap(cabinet));
        // Signed in, the address gains elk_token with the server's one-time token and the locale.
        Assert.StartsWith("https://profile.club.example/elk/settings?elk_token=ott-8c2e51f4a7b9&locale=en&", fan.Url);
        Assert.DoesNotContain(fan, app.Screens.Closed);
        await app.Back(fan);

        // Signed in but given no one-time token, the page is shown and then closes itself.
        await MenuRoute.Store(app, "ott", new { ott = (string)null });
        var refused = await app.Opens<WebWithHeaderViewModel>(() => Tap(cabinet));
        await AppHarness.Until(() => app.Screens.Closed.Contains(refused));
        Assert.Contains(refused, app.Screens.Closed);
        Assert.Null(refused.Url);
    }

    [Fact]
    public async Task Job64_registered_deeplinks_open_their_screens_with_their_parameters()
    {
        await using var app = await AppHarness.Start();

        // Each link goes through Follow on the test thread, and each Opens waits for its own
        // screen type.
        var match = await app.Opens<MatchViewModel>(() => Follow("match://id=502"));
        var current = await app.Opens<CurrentMatchViewModel>(() => Follow("current_match://id=502"));
        var person = await app.Opens<PersonViewModel>(() => Follow("person://id=306&team_id=1&type=Player"));
        await app.Opens<MatchesViewModel>(() => Follow("matches://matchesState=Calendar"));
        await app.Opens<NewsContentPageViewModel>(() => Follow("news://id=5"));

        // Waits for the match and the current match to finish loading, but does not check them;
        // only the person's parameters are asserted below.
        await AppHarness.Until(() => match.DataLoaded && current.HomeName != null);
        // Both the person's id and the team id come straight from the link's query.
        Assert.Equal(("306", "1"), (person.Model?.Id, person.TeamId));
    }
}
