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
using Newtonsoft.Json.Linq;
using Meldabex.Core.ViewModels.Team.Person;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Teams;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Composition;
using MvvmCross.ViewModels;
using Xunit;

namespace Meldabex.Tests;

public class MatchJobsTests
{
    [Fact]
    public async Task Job28_schedule_by_team_and_season_pages_months_and_opens_a_match()
    {
        await using var app = await AppHarness.Start();
        var matches = await Matches(app);
        Assert.Equal(new[] { "504", "503", "502", "501", "499", "498" }, Ids(matches));

        // The calendar starts on this month and stops at the first and last months with matches.
        matches.SelectDefaultMonth();
        Assert.Equal(new DateTimeOffset(2026, 12, 1, 0, 0, 0, TimeSpan.Zero), matches.CurrentMonthDate);
        matches.NextMonthCommand.Execute();
        Assert.Equal(12, matches.CurrentMonthDate.Value.Month);
        matches.PrevMonthCommand.Execute();
        matches.PrevMonthCommand.Execute();
        Assert.Equal(11, matches.CurrentMonthDate.Value.Month);
        matches.SelectedDate = new DateTimeOffset(2026, 11, 28, 0, 0, 0, TimeSpan.Zero);
        Assert.Equal("498", ((MatchItemVM)matches.SelectedItem).Id);

        matches.Season.SelectionChangedCommand.Execute(matches.Season.Items[1]);
        await AppHarness.Until(() => Ids(matches).SequenceEqual(new[] { "402", "401" }));
        Assert.Equal(new[] { "402", "401" }, Ids(matches));

        matches.Title.SelectionChangedCommand.Execute(matches.Title.Items[1]);
        await AppHarness.Until(() => Ids(matches).SequenceEqual(new[] { "601" }));
        Assert.Equal("127", matches.Season.SelectedItem.ID);
        Assert.Equal(new[] { "601" }, Ids(matches));

        matches.SelectionChangedCommand.Execute(matches.Items.OfType<MatchItemVM>().Single());
        var match = await app.Shown<MatchViewModel>();
        await AppHarness.Until(() => match.InfoSection != null);
        Assert.Equal("MEY", match.InfoSection.HomeTeam.Name);
    }

    [Fact]
    public async Task Job29_calendar_subscription_opens_the_ical_feed()
    {
        await using var app = await AppHarness.Start();
        var matches = await Matches(app);

        matches.CalendarCommand.Execute();

        Assert.Contains(DeviceLog.Entries, e => e.Kind == "browser" && e.Text.Contains("/ical.php"));
    }

    [Fact]
    public async Task Job30_match_row_buttons_open_broadcast_review_and_settings()
    {
        await using var app = await AppHarness.Start();
        var rows = (await Matches(app)).Items.OfType<MatchItemVM>().ToDictionary(m => m.Id);

        // A row without a broadcast link does nothing.
        rows["504"].TvBroadcastCommand.Execute();
        rows["503"].TvBroadcastCommand.Execute();
        await app.Shown<WebWithHeaderViewModel>();
        Assert.Single(app.Screens.Shown.OfType<WebWithHeaderViewModel>());

        rows["501"].VideoReviewCommand.Execute();
        await app.Shown<VideoNewsContentViewModel>();

        rows["502"].SettingsCommand.Execute();
        await app.Shown<SettingsV2ViewModel>();
    }

    [Fact]
    public async Task Job31_match_center_shows_header_score_events_and_shares()
    {
        await using var app = await AppHarness.Start();
        foreach (var (id, home, score) in new[] { ("501", "Meldabex", "2"), ("502", "NOR", "1") })
        {
            var match = await OpenMatch(app, id);
            Assert.Equal(home, match.InfoSection.HomeTeam.Name);
            Assert.Equal(score, match.InfoSection.Score.HomeTeamScore);

            match.ShareCommand.Execute();
            Assert.Contains($"/matches/{id}.html", DeviceLog.Entries.Last(e => e.Kind == "share").Text);
        }
        var finished = app.Screens.Shown.OfType<MatchViewModel>().First();
        Assert.Equal(new[] { "18'", "64'", "77'" }, finished.InfoSection.Events.Select(e => e.Minute));

        await finished.ReloadCommand.ExecuteAsync();
        await AppHarness.Until(() => !finished.Reloading);
        Assert.Equal(3, finished.InfoSection.Events.Count);
    }

    [Fact]
    public async Task Job32_live_tab_shows_commentary_news_line_ups_and_statistics_preview()
    {
        await using var app = await AppHarness.Start(LineUpData());
        var match = await OpenMatch(app, "501");
        var live = match.Tabs.OfType<MatchLiveTabViewModel>().Single();
        await AppHarness.Until(() => live.Items.OfType<StatisticSectionViewModel>().Any());

        Assert.Contains(live.Items.OfType<EventItemViewModel>(), e => e.Text == "Okafor curls it into the top corner.");
        var news = live.Items.OfType<NewsItemViewModel>().ToList();
        Assert.Equal(2, news.Count);

        live.Items.OfType<StatisticSectionViewModel>().Single().OpenAllStatisticCommand.Execute(null);
        Assert.IsType<MatchStatisticsTabViewModel>(match.Tabs[match.SelectedTabIndex]);

        live.SelectionChangedCommand.Execute(news[1]);
        await app.Shown<NewsContentsPagesViewModel>();

        // Only a player of our team opens the person screen.
        var lineUps = live.Items.OfType<CompositionTeamsSectionViewModel>().Single();
        var (ours, theirs) = (FirstPlayer(lineUps.Items[0]), FirstPlayer(lineUps.Items[1]));
        theirs.ShowCommand.Execute(null);
        ours.ShowCommand.Execute(null);
        var person = await app.Shown<PersonViewModel>();
        Assert.Single(app.Screens.Shown.OfType<PersonViewModel>());
        Assert.Equal(ours.Name.ToUpperInvariant(), person.PersonName);
    }

    [Fact]
    public async Task Job33_line_ups_tab_switches_between_the_two_teams()
    {
        await using var app = await AppHarness.Start(LineUpData());
        var match = await OpenMatch(app, "502");
        var lineUps = match.Tabs.OfType<MatchCompositionTabViewModel>().Single();
        await AppHarness.Until(() => lineUps.IsInitialized);

        // The away side is ours in match 502, so it is selected first.
        Assert.Equal(1, lineUps.SelectedIndex);
        Assert.Equal("4-3-3", lineUps.PlacementOfPlayers);
        lineUps.Items[0].SelectCommand.Execute(null);
        Assert.Equal(0, lineUps.SelectedIndex);
        Assert.Equal("4-4-2", lineUps.PlacementOfPlayers);
    }

    [Fact]
    public async Task Job34_statistics_tab_shows_team_form_and_head_to_head()
    {
        await using var app = await AppHarness.Start();
        var match = await OpenMatch(app, "502");
        var stats = match.Tabs.OfType<MatchStatisticsTabViewModel>().Single();
        await AppHarness.Until(() => stats.Items.OfType<HistoryMatchesSectionViewModel>().Any());

        Assert.IsType<StatisticSectionViewModel>(stats.Items[0]);
        Assert.Equal(2, stats.Items.OfType<TeamFormSectionViewModel>().Single().Items.Length);
        var history = stats.Items.OfType<HistoryMatchesSectionViewModel>().Single();
        Assert.Contains("Northport City", history.Title);
        Assert.Equal(2, history.PreviousMatches.Length);
        Assert.Equal(new[] { "1", "1" }, history.AllMatchesStatistics.Select(s => s.Value));
    }

    [Fact]
    public async Task Job35_current_match_card_shows_the_last_goal_and_opens_the_match_center()
    {
        await using var app = await AppHarness.Start();
        Deeplinks().NavigateTo("current_match://id=501");
        var card = await app.Shown<CurrentMatchViewModel>();
        await AppHarness.Until(() => card.HomeName != null);

        Assert.Equal("MELDABEX", card.HomeName);
        Assert.Equal("2", card.HomeTeamScore);
        Assert.Equal("Hale", card.EventText);
        Assert.Equal("18'", card.EventTime);

        card.ShowDetailsCommand.Execute();
        var match = await app.Shown<MatchViewModel>();
        Assert.Contains(card, app.Screens.Closed);
        await AppHarness.Until(() => match.InfoSection != null);
        Assert.Equal("RIV", match.InfoSection.OnTheRoadTeam.Name);
    }

    /// <summary>
    /// The tests' data with an empty event list on each line-up player that has none: the line-up
    /// screens read every player's events as a list, and the shared data file leaves them out.
    /// </summary>
    private static JObject LineUpData()
    {
        var data = AppHarness.Data();
        foreach (var player in data["v2/teams"].SelectMany(group => group["Players"]).OfType<JObject>())
            player["Events"] ??= new JArray();
        return data;
    }

    private static TeamPlayerItemViewModel FirstPlayer(CompositionTeamTabItemViewModel team) => team.MainPlayers.Concat(team.SparePlayers).First();

    private static IDeeplinkNavigationVmService Deeplinks() => Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>();

    private static async Task<MatchesViewModel> Matches(AppHarness app)
    {
        var matches = await FeedSteps.Tab<MatchesViewModel>(app, TabType.Matches);
        await AppHarness.Until(() => matches.Items.Count > 0 && !matches.Loading);
        return matches;
    }

    private static string[] Ids(MatchesViewModel matches) => matches.Items.OfType<MatchItemVM>().Select(m => m.Id).ToArray();

    /// <summary>Opens the match center by its deeplink and waits until it has loaded.</summary>
    private static async Task<MatchViewModel> OpenMatch(AppHarness app, string id)
    {
        var before = app.Screens.Shown.OfType<MatchViewModel>().Count();
        Deeplinks().NavigateTo($"match://id={id}");
        await AppHarness.Until(() => app.Screens.Shown.OfType<MatchViewModel>().Count() > before);
        var match = await app.Shown<MatchViewModel>();
        await AppHarness.Until(() => match.DataLoaded);
        return match;
    }
}
