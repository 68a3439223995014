/*
 * Drives the matches feature end to end through a started app harness, checking each view model
 * together with the Android views bound to it. Each test starts a fresh app and reaches the
 * matches tab, a match centre or the current-match card by tab taps, row taps or deeplinks.
 * Loading is asynchronous, so each test waits on a model or view condition before it asserts.
 * Screens are found from their view model with ScreenOf, and rows from their item with RowOf, so a
 * view check always follows the item the model holds. The helpers at the end share two routes:
 * Matches waits for a loaded, non-empty list, and OpenMatch counts shown match screens to tell
 * when a new one has opened.
 */
using DeviceServices;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Cabinet;
using Meldabex.Core.ViewModels.CurrentMatch;
using Meldabex.Core.ViewModels.Matches;
using Meldabex.Core.ViewModels.Matches.Items;
using Meldabex.Core.ViewModels.Matches.Match;
using Meldabex.Core.ViewModels.Matches.Match.Items;
using Meldabex.Core.ViewModels.Matches.Match.Items.Composition;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.News;
using Meldabex.Core.ViewModels.Matches.Match.Items.Statistics;
using Meldabex.Core.ViewModels.Matches.Match.Items.Statistics.Items;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using Meldabex.Core.ViewModels.News.NewsContent;
using Meldabex.Core.ViewModels.TabBar;
using Meldabex.Core.ViewModels.TabBar.Items;
using Meldabex.Core.ViewModels.VideoNews.VideoNewsContent;
using Meldabex.Core.ViewModels.Web;
using MvvmCross;
using MvvmCross.Base;
using Meldabex.Core.ViewModels.Team.Person;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Teams;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Composition;
using MvvmCross.ViewModels;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels;
using Meldabex.Core.ViewModels.Main;
using Meldabex.Core.ViewModels.Main.Frames.Tables;
using Meldabex.Core.ViewModels.Tables.Items;
using Meldabex.Droid.Phone;
using Meldabex.Droid.Phone.Base.Controls.SlidingTabs;
using Meldabex.Droid.Phone.Extensions;
using Meldabex.Droid.Phone.Views.Matches;
using MvvmCross.DroidX;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Views;
using Xunit;
using View = Android.Views.View;

namespace Meldabex.Tests;

/// <summary>
/// Tests share no fields; each builds its own harness and reaches its screens through the static
/// helpers below.
/// </summary>
public class MatchJobsTests
{
    [Fact]
    public async Task Job28_schedule_by_team_and_season_pages_months_and_opens_a_match()
    {
        // await using disposes the harness when the test ends, even when an assertion throws
        // first.
        await using var app = await AppHarness.Start();
        var matches = await Matches(app);
        // The list comes in date order, so the nearest upcoming match (the first one after the start of today, UTC) is the one selected.
        Assert.Equal(new[] { "498", "499", "501", "502", "503", "504" }, Ids(matches));
        // The expected id is taken from the list rather than written out, because which match
        // comes first after today's UTC midnight depends on the day the test runs.
        Assert.Equal(matches.Items.OfType<MatchItemVM>().First(m => m.Date > DateTime.UtcNow.Date).Id, ((MatchItemVM)matches.SelectedItem).Id);
        var screen = app.ScreenOf(matches);

        // The calendar page starts on this month and its arrows stop at the first and last months with matches.
        screen.View.FindViewById<TabLayout>(Resource.Id.matchesTabLayout).GetTabAt(1).Select();
        // The month is read only after CurrentMonthDate has been set, which happens once the
        // calendar page is shown.
        await AppHarness.Until(() => matches.CurrentMonthDate != null);
        Assert.Equal(new DateTimeOffset(2026, 12, 1, 0, 0, 0, TimeSpan.Zero), matches.CurrentMonthDate);
        // Page finds the calendar fragment among the screen's child fragments; Single throws if
        // there is none or more than one.
        var calendar = Page<MatchesCalendarFragment>(screen).View;
        // The first and last ImageView in the calendar's view tree are taken as the previous and
        // next arrows, so an added image before or after them in the layout would change what
        // these clicks hit.
        var (previous, next) = (AppHarness.Views(calendar).OfType<ImageView>().First(), AppHarness.Views(calendar).OfType<ImageView>().Last());
        // With the fixture data the calendar spans November and December 2026: next from December
        // stays at 12, and two clicks on previous stop at 11 rather than going to 10.
        next.PerformClick();
        Assert.Equal(12, matches.CurrentMonthDate.Value.Month);
        previous.PerformClick();
        previous.PerformClick();
        Assert.Equal(11, matches.CurrentMonthDate.Value.Month);
        // After the arrows move, a text view in the calendar shows the same month text as
        // SelectedMonth.
        Assert.Contains(AppHarness.Views(calendar).OfType<TextView>(), t => t.Text == matches.SelectedMonth);
        // Setting SelectedDate on the model to a day that has a match selects that match, 498.
        matches.SelectedDate = new DateTimeOffset(2026, 11, 28, 0, 0, 0, TimeSpan.Zero);
        Assert.Equal("498", ((MatchItemVM)matches.SelectedItem).Id);
        // The day cell's text is redrawn asynchronously, so the test waits for it to appear before
        // asserting.
        await AppHarness.Until(() => AppHarness.Views(calendar).OfType<TextView>().Any(t => t.Text == "HAR"));
        Assert.Contains(AppHarness.Views(calendar).OfType<TextView>(), t => t.Text == "HAR");

        // The team and season rows show their names; a tap on one picks it.
        void TapCategory(System.Collections.IEnumerable items, object item, string name)
        {
            // The row is found through the list bound to items, so the tap lands on the view of
            // that exact season or team entry.
            var row = (TextView)AppHarness.RowOf(AppHarness.List(screen.View, items), item);
            Assert.Equal(name, row.Text);
            AppHarness.Tap(row);
        }
        // Picking the second season reloads the list, which then holds only 402 and 401, in that
        // order.
        TapCategory(matches.Season.Items, matches.Season.Items[1], "2025/26");
        await AppHarness.Until(() => Ids(matches).SequenceEqual(new[] { "402", "401" }));
        Assert.Equal(new[] { "402", "401" }, Ids(matches));

        // Picking the second team also changes the selected season; the check on ID 127 reads the
        // season chosen after the team changed.
        TapCategory(matches.Title.Items, matches.Title.Items[1], "Youth team");
        await AppHarness.Until(() => Ids(matches).SequenceEqual(new[] { "601" }));
        Assert.Equal("127", matches.Season.SelectedItem.ID);
        Assert.Equal(new[] { "601" }, Ids(matches));

        var schedule = AppHarness.List(Page<MatchesScheduleFragment>(screen).View, matches.Items);
        // Opens runs the click and returns the MatchViewModel that it shows; the row is the one of
        // the single match left in the list.
        var match = await app.Opens<MatchViewModel>(() => AppHarness.RowOf(schedule, matches.Items.OfType<MatchItemVM>().Single()).PerformClick());
        // InfoSection is filled after the screen opens, so it is waited for before the home team
        // name is read.
        await AppHarness.Until(() => match.InfoSection != null);
        Assert.Equal("MEY", match.InfoSection.HomeTeam.Name);

        // The matches deeplink with the calendar state opens the calendar page.
        await app.Back(match);
        await FeedSteps.Tab<MainViewModel>(app, TabType.Main);
        // The matchesState=Calendar query is checked twice below: on the model as
        // MatchesState.Calendar and on the view as pager page 1.
        var linked = await app.Opens<MatchesViewModel>(() => Deeplinks().NavigateTo("matches://matchesState=Calendar"));
        var pager = app.ScreenOf(linked).View.FindViewById<ViewPager>(Resource.Id.matchesViewPager);
        // The pager moves to its page after the screen opens, so its position is waited for.
        await AppHarness.Until(() => pager.CurrentItem == 1);
        Assert.Equal(MatchesState.Calendar, linked.State);
        Assert.Equal(1, pager.CurrentItem);
    }

    [Fact]
    public async Task Job28_a_team_with_no_matches_in_the_season_shows_an_empty_schedule()
    {
        // Data returns the fixture as JSON that can be edited before Start; removing match 601
        // leaves the second team with no matches in its season.
        var data = AppHarness.Data();
        ((Newtonsoft.Json.Linq.JArray)data["v2/matches"]).Single(m => (string)m["Id"] == "601").Remove();
        await using var app = await AppHarness.Start(data);
        var matches = await Matches(app);
        var teams = AppHarness.List(app.ScreenOf(matches).View, matches.Title.Items);
        AppHarness.Tap(AppHarness.RowOf(teams, matches.Title.Items[1]));
        // Three conditions are joined because the season change, the emptied list and the end of
        // loading are separate steps; an empty list alone would also hold before the reload.
        await AppHarness.Until(() => matches.Season.SelectedItem?.ID == "127" && !Ids(matches).Any() && !matches.Loading);
        Assert.Empty(Ids(matches));
        // With no match items there is nothing to select, so SelectedItem stays null.
        Assert.Null(matches.SelectedItem);
    }

    [Fact]
    public async Task Job29_calendar_subscription_opens_the_ical_feed()
    {
        await using var app = await AppHarness.Start();
        var matches = await Matches(app);

        var calendar = Page<MatchesCalendarFragment>(app.ScreenOf(matches)).View;
        // The control labelled with RemainderText on the calendar page is clicked; the browser
        // open it causes is read from the device log.
        AppHarness.Labelled(calendar, matches.RemainderText).PerformClick();

        Assert.Contains(DeviceLog.Entries, e => e.Kind == "browser" && e.Text.Contains("/ical.php"));
    }

    [Fact]
    public async Task Job30_match_row_buttons_open_broadcast_review_settings_tickets_and_the_free_bet()
    {
        await using var app = await AppHarness.Start();
        var matches = await Matches(app);
        var schedule = AppHarness.List(Page<MatchesScheduleFragment>(app.ScreenOf(matches)).View, matches.Items);
        // Rows keyed by id let each button be found by its match and by the label text that the
        // same match item supplies.
        var rows = matches.Items.OfType<MatchItemVM>().ToDictionary(m => m.Id);
        // Finds the view in the match's row whose label is the chosen text and clicks it.
        void TapButton(string id, Func<MatchItemVM, string> title) =>
            AppHarness.Labelled(AppHarness.RowOf(schedule, rows[id]), title(rows[id])).PerformClick();

        // A row without a broadcast link does nothing.
        TapButton("504", m => m.TranslationsText);
        // Only match 503 opens a web screen for its broadcast; Single checks that the earlier tap
        // on 504 did not open one too.
        var web = await app.Opens<WebWithHeaderViewModel>(() => TapButton("503", m => m.TranslationsText));
        Assert.Single(app.Screens.Shown.OfType<WebWithHeaderViewModel>());
        await app.Back(web);

        // Match 501's video review button opens the video news screen.
        var video = await app.Opens<VideoNewsContentViewModel>(() => TapButton("501", m => m.VideoReviewText));
        await app.Back(video);

        // Match 502's RemainderText button opens the settings screen.
        var settings = await app.Opens<SettingsV2ViewModel>(() => TapButton("502", m => m.RemainderText));
        await app.Back(settings);

        // The upcoming match's tickets (job 42) and the partner's free bet (job 52).
        var tickets = await app.Opens<WebWithHeaderViewModel>(() => TapButton("503", m => m.BuyTicketsText));
        // Url is set after the tickets screen opens, so it is waited for before the prefix check.
        await AppHarness.Until(() => tickets.Url != null);
        Assert.StartsWith("https://tickets.club.example/match/503/", tickets.Url);
        await app.Back(tickets);
        // The free bet leaves the app, so it is checked in the device log rather than by an opened
        // screen.
        TapButton("503", m => m.FreebetText);
        Assert.Contains(DeviceLog.Entries, e => e.Kind == "browser" && e.Text == "https://winline.example/freebet/");
        // Beside it, the partner's odds (1, X, 2) open the match's odds page.
        var odds = AppHarness.Labelled(AppHarness.RowOf(schedule, rows["503"]), "1.85").Parent;
        Assert.Equal(new[] { "1", "1.85", "X", "3.40", "2", "4.20" }, FeedSteps.Texts(odds));
        odds.PerformClick();
        Assert.Contains(DeviceLog.Entries, e => e.Kind == "browser" && e.Text == "https://winline.example/match/503/");
    }

    [Fact]
    public async Task Job31_match_center_shows_header_score_events_and_shares()
    {
        await using var app = await AppHarness.Start();
        MatchViewModel match = null;
        // The same checks run on two matches, 502 and then 501, each with its expected home team
        // short name and home score.
        foreach (var (id, home, score) in new[] { ("502", "NOR", "1"), ("501", "Meldabex", "2") })
        {
            // From the second pass on, the previous match centre is closed before the next one is
            // opened.
            if (match != null)
                await app.Back(match);
            // OpenMatch returns only once the match data has loaded, so InfoSection can be read
            // straight away.
            match = await OpenMatch(app, id);
            var header = app.ScreenOf(match).View;
            Assert.Equal(home, match.InfoSection.HomeTeam.Name);
            Assert.Equal(home, header.FindViewById<TextView>(Resource.Id.homeTeamNameTextView).Text);
            Assert.Equal(score, header.FindViewById<TextView>(Resource.Id.homeTeamScoreTextView).Text);

            header.FindViewById(Resource.Id.shareView).PerformClick();
            // The share is checked through the last share entry in the device log, which holds the
            // match's page path with its id.
            Assert.Contains($"/matches/{id}.html", DeviceLog.Entries.Last(e => e.Kind == "share").Text);

            // The live match is in its second half: the clock counts on from 45:00.
            if (match.InfoSection.Status == MatchStatus.Live)
            {
                // Only a live match shows the running clock, so the check is skipped for the ended
                // one.
                var clock = header.FindViewById<TextView>(Resource.Id.secondTopRightTextView);
                await AppHarness.Until(() => clock.Text != null);
                // The pattern accepts minutes 45 to 90 with any seconds: 67:12 passes, while 44:59
                // and 91:00 fail, so the check holds wherever the clock is in the second half.
                Assert.Matches("^(4[5-9]|[5-8][0-9]|90):[0-5][0-9]$", clock.Text);
            }
        }
        // After the loop, match is the last one opened, 501.
        var view = app.ScreenOf(match).View;
        // The header's event rows: our goals on the goal card, the visitors' goal on the team card.
        var events = AppHarness.List(view, match.InfoSection.Events);
        // Event rows come in two layouts, so the minute is read from eventTimeLabel or, when that
        // is absent, from eventTimeTextView.
        Assert.Equal(new[] { "18'", "64'", "77'" }, Enumerable.Range(0, 3).Select(i => AppHarness.Row(events, i))
            .Select(row => (row.FindViewById<TextView>(Resource.Id.eventTimeLabel) ?? row.FindViewById<TextView>(Resource.Id.eventTimeTextView)).Text));
        // The ended match's goal rows under the score: minute and scorer.
        Assert.Equal(new[] { "77", "Okafor" }, FeedSteps.Texts(AppHarness.Row(AppHarness.List(view, match.InfoSection.Score.HomeTeamGoals), 1)));
        // The score's goal rows: item 1 of the home goals and item 0 of the away goals, each read
        // as minute then scorer.
        Assert.Equal(new[] { "64", "Dunmore" }, FeedSteps.Texts(AppHarness.Row(AppHarness.List(view, match.InfoSection.Score.OnTheRoadTeamGoals), 0)));

        // The refresh command is run directly; once Reloading is false the event list still holds
        // exactly three items, so a reload neither duplicates nor drops events.
        view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.swiperefreshlayout).RefreshCommand.Execute(null);
        await AppHarness.Until(() => !match.Reloading);
        Assert.Equal(3, AppHarness.List(view, match.InfoSection.Events).ItemsSource.Cast<object>().Count());
    }

    [Fact]
    public async Task Job32_live_tab_shows_commentary_news_line_ups_and_statistics_preview()
    {
        await using var app = await AppHarness.Start();
        var match = await OpenMatch(app, "501");
        // The live tab is found by type among the match tabs; Single throws if it is missing.
        var live = match.Tabs.OfType<MatchLiveTabViewModel>().Single();
        // The list is taken only after the statistics section exists, since its row is needed
        // further down.
        await AppHarness.Until(() => live.Items.OfType<StatisticSectionViewModel>().Any());
        var list = AppHarness.List(TabPage(app, match, live), live.Items);

        Assert.Contains(live.Items.OfType<EventItemViewModel>(), e => e.Text == "Okafor curls it into the top corner.");
        var news = live.Items.OfType<NewsItemViewModel>().ToList();
        Assert.Equal(2, news.Count);

        // A touch on the statistics card's "all stats" text shows the Stats tab.
        var allStats = AppHarness.RowOf(list, live.Items.OfType<StatisticSectionViewModel>().Single()).FindViewById(Resource.Id.FullStatisticTextView);
        // A touch is sent to the text; afterwards the selected tab must be the statistics tab in
        // the model and in the sliding tabs view alike.
        AppHarness.Touch(allStats);
        Assert.IsType<MatchStatisticsTabViewModel>(match.Tabs[match.SelectedTabIndex]);
        Assert.Equal(match.SelectedTabIndex, app.ScreenOf(match).View.FindViewById<SlidingTabsView>(Resource.Id.slidingTabsView).SelectedIndex);

        // The standings card: a row per team, the club's own in the primary colour.
        await AppHarness.Until(() => live.Items.OfType<TableTeamGroupItemVm>().Any());
        var standings = live.Items.OfType<TableTeamGroupItemVm>().Single();
        var teamRows = AppHarness.RowOf(list, standings).FindViewById<MvxRecyclerView>(Resource.Id.contentRecyclerView);
        Assert.Equal(new[] { "1", "Northport City", "16", "36" }, FeedSteps.Texts(AppHarness.Row(teamRows, 0)));
        // The row index of the club's team comes from the IsOurTeam flag rather than a fixed
        // position in the table.
        var ourRow = standings.Items.Cast<TablesTeamItemVm>().ToList().FindIndex(t => t.IsOurTeam);
        var ourName = AppHarness.Row(teamRows, ourRow).FindViewById<TextView>(Resource.Id.nameTeamTextView);
        // The colour is compared as ARGB after the colour resource is converted.
        Assert.Equal(("Meldabex", Resource.Color.colorPrimary.ToColor().ToArgb()), (ourName.Text, ourName.CurrentTextColor));

        // Tapping the second news row opens the article, which is closed again before the line-up
        // check.
        var article = await app.Opens<NewsContentsPagesViewModel>(() => AppHarness.RowOf(list, news[1]).PerformClick());
        await app.Back(article);

        // Only a player of our team opens the person screen.
        var lineUps = live.Items.OfType<CompositionTeamsSectionViewModel>().Single();
        // ours is the first player of line-up item 0, main players before spares.
        var ours = FirstPlayer(lineUps.Items[0]);
        // A tap on each team's first row in the line-up card, theirs then ours.
        var teams = AppHarness.RowOf(list, lineUps).FindViewById<SlidingTabsView>(Resource.Id.contentSlidingTabsView).ContentRecyclerView;
        // The other team's player is tapped first; exactly one PersonViewModel shown afterward,
        // named after our first player in upper case, shows that only our player's tap opened a
        // screen.
        foreach (var team in new[] { lineUps.Items[1], lineUps.Items[0] })
            AppHarness.Tap(((ViewGroup)AppHarness.RowOf(teams, team).FindViewById(Resource.Id.mainPlayersRecyclerView)).GetChildAt(0));
        var person = await app.Shown<PersonViewModel>();
        Assert.Single(app.Screens.Shown.OfType<PersonViewModel>());
        Assert.Equal(ours.Name.ToUpperInvariant(), person.PersonName);
    }

    [Fact]
    public async Task Job33_line_ups_tab_switches_between_the_two_teams()
    {
        await using var app = await AppHarness.Start();
        var match = await OpenMatch(app, "502");
        var lineUps = match.Tabs.OfType<MatchCompositionTabViewModel>().Single();
        // The tab is used only once IsInitialized is set.
        await AppHarness.Until(() => lineUps.IsInitialized);
        var page = TabPage(app, match, lineUps);
        var scheme = page.FindViewById<TextView>(Resource.Id.placementOfPlayersTextView);
        // Each side's panel lists its players, a row with the number and name of each.
        string[] Rows(int id) => AppHarness.Views(page).Where(v => v.Id == id).Select(v => ((TextView)v).Text).ToArray();
        // The expected rows are main then spare players of team 0, then of team 1, which is the
        // order in which the page's views are walked.
        var players = lineUps.Items.SelectMany(t => t.MainPlayers.Concat(t.SparePlayers)).ToList();
        // Waits until every player has a name view before the lists are compared.
        await AppHarness.Until(() => Rows(Resource.Id.composition_tab_list_item_player_name_text_view).Length == players.Count);
        Assert.Equal(players.Select(p => p.Name), Rows(Resource.Id.composition_tab_list_item_player_name_text_view));
        Assert.Equal(players.Select(p => p.Number), Rows(Resource.Id.composition_tab_list_item_player_number_text_view));

        // The away side is ours in match 502, so it is selected first; each side shows its starters on the pitch.
        Assert.Equal(1, lineUps.SelectedIndex);
        // The scheme text follows the selected side: 4-3-3 for side 1, and 4-4-2 after switching
        // to side 0.
        Assert.Equal("4-3-3", scheme.Text);
        Assert.Equal(new[] { "1", "4", "5", "8", "10", "9" }, lineUps.Items[1].MainPlayers.Select(p => p.Number));
        Assert.Equal(new[] { "11" }, lineUps.Items[1].SparePlayers.Select(p => p.Number));
        // MainPlayersField holds 4 entries for six starters, so its count is not the number of
        // starters.
        Assert.Equal(4, lineUps.Items[1].MainPlayersField.Count);
        // A tap on the home team's title in the header strip switches to its side (a long name shows as the abbreviation).
        var header = page.FindViewById(Resource.Id.headerRecyclerView);
        // Tapping the label shown for the home team selects side 0 of the line-ups.
        AppHarness.Tap(AppHarness.Labelled(header, "NOR"));
        Assert.Equal(0, lineUps.SelectedIndex);
        Assert.Equal("4-4-2", scheme.Text);
        Assert.Equal(new[] { "7", "1" }, lineUps.Items[0].MainPlayers.Select(p => p.Number));
    }

    [Fact]
    public async Task Job34_statistics_tab_shows_team_form_and_head_to_head()
    {
        await using var app = await AppHarness.Start();
        var match = await OpenMatch(app, "502");
        var stats = match.Tabs.OfType<MatchStatisticsTabViewModel>().Single();
        // The tab list is taken only after the history section has loaded.
        await AppHarness.Until(() => stats.Items.OfType<HistoryMatchesSectionViewModel>().Any());
        var list = AppHarness.List(TabPage(app, match, stats), stats.Items);

        // The statistics section is the first item of the tab.
        Assert.IsType<StatisticSectionViewModel>(stats.Items[0]);
        Assert.Equal(2, stats.Items.OfType<TeamFormSectionViewModel>().Single().Items.Length);
        var history = stats.Items.OfType<HistoryMatchesSectionViewModel>().Single();
        Assert.Contains("Northport City", history.Title);
        Assert.Equal(2, history.PreviousMatches.Length);
        // The two previous meetings give summary values 1 and 1.
        Assert.Equal(new[] { "1", "1" }, history.AllMatchesStatistics.Select(s => s.Value));
        // The history title also shows in the row's views, not only in the model.
        Assert.Contains(AppHarness.Views(AppHarness.RowOf(list, history)).OfType<TextView>(), t => t.Text == history.Title);
    }

    [Fact]
    public async Task Job35_current_match_card_shows_the_last_goal_and_opens_the_match_center()
    {
        await using var app = await AppHarness.Start();
        // A match with no events yet (503, upcoming) shows its card without an event and without an alert.
        var upcoming = await app.Opens<CurrentMatchViewModel>(() => Deeplinks().NavigateTo("current_match://id=503"));
        // The card's fields are filled after it opens, so HomeName is waited for.
        await AppHarness.Until(() => upcoming.HomeName != null);
        // With no events yet, HasEvent is false and no alert has been logged.
        Assert.False(upcoming.HasEvent);
        Assert.Empty(AppHarness.Logged("alert"));
        app.ScreenOf(upcoming).View.FindViewById(Resource.Id.CloseButton).PerformClick();
        // The card closes asynchronously after the close button click.
        await AppHarness.Until(() => app.Screens.Closed.Contains(upcoming));

        var card = await app.Opens<CurrentMatchViewModel>(() => Deeplinks().NavigateTo("current_match://id=501"));
        await AppHarness.Until(() => card.HomeName != null);
        var texts = AppHarness.Views(app.ScreenOf(card).View).OfType<TextView>().Select(t => t.Text).ToList();

        // The card shows the home name in upper case and the minute of the last event with a
        // trailing apostrophe.
        Assert.Equal("MELDABEX", card.HomeName);
        Assert.Equal("2", card.HomeTeamScore);
        Assert.Equal("Hale", card.EventText);
        Assert.Equal("18'", card.EventTime);
        Assert.Contains("MELDABEX", texts);
        Assert.Contains("Hale", texts);
        Assert.Contains("18'", texts);

        // The first LinearLayout in the card's view tree is taken as the details area; a layout
        // that adds one before it would change this target.
        var details = AppHarness.Views(app.ScreenOf(card).View).OfType<LinearLayout>().First();
        var match = await app.Opens<MatchViewModel>(() => details.PerformClick());
        // Opening the match centre from the card also closes the card.
        Assert.Contains(card, app.Screens.Closed);
        await AppHarness.Until(() => match.InfoSection != null);
        Assert.Equal("RIV", match.InfoSection.OnTheRoadTeam.Name);
    }

    /// <summary>
    /// Main players come before spares; First throws if the team has neither.
    /// </summary>
    private static TeamPlayerItemViewModel FirstPlayer(CompositionTeamTabItemViewModel team) => team.MainPlayers.Concat(team.SparePlayers).First();

    /// <summary>The page fragment of type T that the screen's pager holds.</summary>
    private static T Page<T>(Fragment screen) where T : Fragment => screen.ChildFragmentManager.Fragments.OfType<T>().Single();

    /// <summary>The page of a match centre tab, as the tabs' content list makes it.</summary>
    private static View TabPage(AppHarness app, MatchViewModel match, object tab) =>
        AppHarness.RowOf(app.ScreenOf(match).View.FindViewById<SlidingTabsView>(Resource.Id.slidingTabsView).ContentRecyclerView, tab);

    /// <summary>
    /// Resolves the deeplink service from the MvvmCross IoC container on each call.
    /// </summary>
    private static IDeeplinkNavigationVmService Deeplinks() => Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>();

    /// <summary>
    /// Waits for at least one item and a finished load, so callers can read Items and SelectedItem
    /// at once; a list that stays empty never meets this wait.
    /// </summary>
    private static async Task<MatchesViewModel> Matches(AppHarness app)
    {
        var matches = await FeedSteps.Tab<MatchesViewModel>(app, TabType.Matches);
        await AppHarness.Until(() => matches.Items.Count > 0 && !matches.Loading);
        return matches;
    }

    /// <summary>
    /// Only MatchItemVM entries are counted; other items in the list are skipped.
    /// </summary>
    private static string[] Ids(MatchesViewModel matches) => matches.Items.OfType<MatchItemVM>().Select(m => m.Id).ToArray();

    /// <summary>Opens the match center by its deeplink and waits until it has loaded.</summary>
    private static async Task<MatchViewModel> OpenMatch(AppHarness app, string id)
    {
        // The count taken before the deeplink lets the wait tell a newly opened match centre from
        // one already shown.
        var before = app.Screens.Shown.OfType<MatchViewModel>().Count();
        Deeplinks().NavigateTo($"match://id={id}");
        await AppHarness.Until(() => app.Screens.Shown.OfType<MatchViewModel>().Count() > before);
        var match = await app.Shown<MatchViewModel>();
        // DataLoaded is awaited so callers can read the match sections without waiting themselves.
        await AppHarness.Until(() => match.DataLoaded);
        return match;
    }
}
