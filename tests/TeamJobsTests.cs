using Meldabex.Core.ViewModels.Menu.Models;
using Meldabex.Core.ViewModels.Matches.Items;
using Meldabex.Core.ViewModels.Matches.Match;
using Meldabex.Core.ViewModels.Menu;
using Meldabex.Core.ViewModels.Menu.Items;
using Meldabex.Core.ViewModels.News.NewsContent;
using Meldabex.Core.ViewModels.PhotoViewer;
using Meldabex.Core.ViewModels.Tables;
using Meldabex.Core.ViewModels.Tables.Items;
using Meldabex.Core.ViewModels.TabBar.Items;
using Meldabex.Core.ViewModels.Team;
using Meldabex.Core.ViewModels.Team.Person;
using Meldabex.Core.ViewModels.Team.Person.Pages;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items.Achievements;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items.Biography;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items.News;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items.Stats;
using Meldabex.Core.ViewModels.VideoNews.VideoNewsContent;
using Meldabex.Core.Services;
using MvvmCross;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Meldabex.Tests;

public class TeamJobsTests
{
    [Fact]
    public async Task Job36_tables_show_standings_and_schedule_by_team_season_and_tournament()
    {
        await using var app = await AppHarness.Start();
        var tables = await FeedSteps.Tab<TablesViewModel>(app, TabType.Tables);
        await AppHarness.Until(() => tables.SelectedItem?.Items.Count > 0);
        Assert.Equal(new[] { "Premier League", "National Cup" }, tables.Items.Select(t => t.Tab));
        var standings = tables.SelectedItem.Items.OfType<TTTeamGroupItemVm>().Single();
        Assert.Equal("Northport City", standings.Items.Cast<TablesTeamItemVm>().First().Name);

        var cup = tables.Items[1];
        tables.SelectionChangedCmd.Execute(cup);
        await AppHarness.Until(() => cup.Items.Count > 0);
        var round = Assert.IsType<TTMatchGroupItemVm>(Assert.Single(cup.Items));
        cup.SelectionChangedCommand.Execute(round.MatchItems.Single());
        var match = await app.Shown<MatchViewModel>();
        await AppHarness.Until(() => match.InfoSection != null);
        Assert.Equal("WES", match.InfoSection.OnTheRoadTeam.Name);

        tables.Season.SelectionChangedCommand.Execute(tables.Season.Items[1]);
        await AppHarness.Until(() => tables.Items.Count == 1);
        Assert.Equal("Premier League", Assert.Single(tables.Items).Tab);
        Assert.Equal("26", tables.Season.SelectedItem.ID);
    }

    [Fact]
    public async Task Job37_team_screen_lists_squad_and_coaches_by_team()
    {
        await using var app = await AppHarness.Start();
        var team = await OpenTeam(app);
        Assert.Equal(new[] { "GOALKEEPERS", "DEFENDERS", "MIDFIELDERS", "FORWARDS" }, team.PlayersItems.Select(g => g.Title));
        Assert.Equal(new[] { "Robert Lindqvist", "Anna Moretti" }, team.CoachesItems.Single().Items.Select(c => c.Name));

        team.CoachSelectionCommand.Execute(team.CoachesItems[0].Items[1]);
        var coach = await app.Shown<PersonViewModel>();
        Assert.Equal("ANNA MORETTI", coach.PersonName);
        Assert.DoesNotContain(coach.Items, p => p is PersonStatsPageViewModel);

        team.Title.SelectionChangedCommand.Execute(team.Title.Items[1]);
        await AppHarness.Until(() => team.PlayersItems.FirstOrDefault()?.Title == "PLAYERS");
        Assert.Equal(2, team.PlayersItems.Single().Items.Count);
        Assert.Equal("Peter Walsh", team.CoachesItems.Single().Items.Single().Name);
    }

    [Fact]
    public async Task Job38_person_info_shows_bio_achievements_and_pages_news()
    {
        var data = AppHarness.Data();
        var news = (JArray)data["v2/news/0"];
        for (var i = 0; i < 10; i++)
        {
            var more = (JObject)news[0].DeepClone();
            more["ID"] = (900 + i).ToString();
            more["Title"] = $"Hale notebook {i + 1}";
            news.Add(more);
        }
        await using var app = await AppHarness.Start(data);
        var hale = await OpenPlayer(app, "FORWARDS");
        var info = await StartPage<PersonInfoPageViewModel>(hale);
        await AppHarness.Until(() => info.Items.OfType<PersonInfoNewsItemVM>().Any());

        Assert.Single(info.Items.OfType<PersonInfoShortStatsItemVM>());
        Assert.Single(info.Items.OfType<PersonInfoBiographyItemVM>());
        Assert.Single(info.Items.OfType<PersonInfoAchievementsItemVM>());
        var newsItem = info.Items.OfType<PersonInfoNewsItemVM>().Single();
        Assert.Equal(10, newsItem.Items.Count);
        info.MoreCommand.Execute();
        await AppHarness.Until(() => newsItem.Items.Count == 12);
        Assert.Equal(12, newsItem.Items.Count);

        info.SelectionChangedCommand.Execute(newsItem.Items[11]);
        await app.Shown<NewsContentsPagesViewModel>();

        // A deeplink opens a person by id and type.
        Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>().NavigateTo("person://id=351&type=Coach");
        await AppHarness.Until(() => app.Screens.Shown.OfType<PersonViewModel>().Count() == 2);
        var coach = await app.Shown<PersonViewModel>();
        await AppHarness.Until(() => coach.Items.Count > 0);
        Assert.Equal("ROBERT LINDQVIST", coach.PersonName);
    }

    [Fact]
    public async Task Job39_player_statistics_follow_the_chosen_season()
    {
        await using var app = await AppHarness.Start();
        var hale = await OpenPlayer(app, "FORWARDS");
        var stats = await StartPage<PersonStatsPageViewModel>(hale);
        await AppHarness.Until(() => stats.Items.Count > 0);

        Assert.Equal(new[] { "27", "26" }, stats.Seasons.Items.Select(s => s.ID));
        Assert.Equal(2, stats.Items.Count);
        stats.SeasonsPickerCommand.Execute();
        Assert.True(stats.PickerVisible);
        stats.Seasons.SelectionChangedCommand.Execute(stats.Seasons.Items[1]);
        Assert.Equal("26", stats.Seasons.SelectedItem.ID);
        await AppHarness.Until(() => !stats.Loading);
        Assert.Equal(2, stats.Items.Count);
    }

    [Fact]
    public async Task Job40_person_media_opens_photos_and_videos()
    {
        await using var app = await AppHarness.Start();
        var hale = await OpenPlayer(app, "FORWARDS");
        var media = (await StartPage<PersonMediaPageViewModel>(hale)).MediaContentFrame;
        await AppHarness.Until(() => media.HasPhoto && media.HasVideos);

        Assert.Equal(2, media.Photos.Count);
        media.PhotoSelectionChangedCommand.Execute(media.Photos[1]);
        await app.Shown<PhotoViewerViewModel>();

        media.VideoSelectionChangedCommand.Execute(media.Videos.Single());
        var video = await app.Shown<VideoNewsContentViewModel>();
        Assert.NotNull(video);
    }

    /// <summary>Menu tab → Club → Team, loaded.</summary>
    private static async Task<TeamViewModel> OpenTeam(AppHarness app)
    {
        var menu = await FeedSteps.Tab<MenuViewModel>(app, TabType.Menu);
        await AppHarness.Until(() => menu.Items?.Any(g => g.Items?.Any(i => i.Type == MenuItemType.Team) == true) == true);
        menu.SelectionChangedCommand.Execute(menu.Items.SelectMany(g => g.Items).First(i => i.Type == MenuItemType.Team));
        var team = await app.Shown<TeamViewModel>();
        await AppHarness.Until(() => team.PlayersItems.Count > 0 && team.CoachesItems.Count > 0);
        return team;
    }

    /// <summary>Team screen → the first player of the group.</summary>
    private static async Task<PersonViewModel> OpenPlayer(AppHarness app, string group)
    {
        var team = await OpenTeam(app);
        team.PlayerSelectionCommand.Execute(team.PlayersItems.Single(g => g.Title == group).Items[0]);
        var person = await app.Shown<PersonViewModel>();
        await AppHarness.Until(() => person.Items.Count > 0);
        return person;
    }

    /// <summary>Swipes to a page of the person screen: the pager starts a page the first time it shows it.</summary>
    private static async Task<T> StartPage<T>(PersonViewModel person) where T : class, IPersonPageViewModel
    {
        var page = person.Items.OfType<T>().Single();
        person.SelectionChangedCommand.Execute(page);
        if (!page.Started)
            ((MvvmCross.ViewModels.IMvxViewModel)page).Start();
        await AppHarness.Loaded((MvvmCross.ViewModels.IMvxViewModel)page);
        return page;
    }
}
