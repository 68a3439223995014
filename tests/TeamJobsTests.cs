using Meldabex.Core.ViewModels.Menu.Models;
using Meldabex.Core.ViewModels.Matches.Items;
using Meldabex.Core.ViewModels.Matches.Match;
using Meldabex.Core.ViewModels.Menu;
using Meldabex.Core.ViewModels.Menu.Items;
using Meldabex.Core.Resources.Global;
using Meldabex.Core.ViewModels.News;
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
using Meldabex.Core.ViewModels.VideoNews.Items;
using Meldabex.Core.ViewModels.VideoNews;
using Meldabex.Core.ViewModels.VideoNews.VideoNewsContent;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels;
using Meldabex.Droid.Phone;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Tabs;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Views;
using View = Android.Views.View;
using MvvmCross;
using MvvmCross.Base;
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

        // The pager holds one page per tournament, its tab titled with it, each page listing its tournament.
        var screen = app.ScreenOf(tables);
        var tabs = screen.View.FindViewById<TabLayout>(Resource.Id.tabLayout);
        Assert.Equal(tables.Items.Select(t => t.Tab), Enumerable.Range(0, tabs.TabCount).Select(i => tabs.GetTabAt(i).Text));
        Assert.Equal(tables.Items, await TeamRoute.PagesFor(screen, tables.Items));
        // The standings page: the group's header (its title and column captions), then its team rows.
        var standingsRows = await TeamRoute.List(TeamRoute.Pages(screen)[0].View, () => tables.SelectedItem.Items);
        Assert.Equal(new[] { "Premier League", "TEAM", "M", "P" }, FeedSteps.Texts(AppHarness.Row(standingsRows, 0)));
        Assert.Equal(new[] { "1", "Northport City", "16", "36" }, FeedSteps.Texts(AppHarness.Row(standingsRows, 1)));
        var cup = tables.Items[1];
        tabs.GetTabAt(1).Select();
        Assert.Same(cup, tables.SelectedItem);
        await AppHarness.Until(() => cup.Items.Count > 0);
        var round = Assert.IsType<TTMatchGroupItemVm>(Assert.Single(cup.Items));
        var rows = await TeamRoute.List(TeamRoute.Pages(screen)[1].View, () => cup.Items);
        Assert.Equal(new[] { "Quarter-final" }, FeedSteps.Texts(AppHarness.Row(rows, 0)));
        Assert.Equal(new[] { "2 December 2026", "Meldabex", "WES" }, FeedSteps.Texts(AppHarness.Row(rows, 1)));
        var match = await app.Opens<MatchViewModel>(() => AppHarness.TapRow(rows, 1));
        await AppHarness.Until(() => match.InfoSection != null);
        Assert.Equal("WES", match.InfoSection.OnTheRoadTeam.Name);
        await app.Back(match);

        screen = app.ScreenOf(tables);
        var seasons = await TeamRoute.List(screen.View, () => tables.Season.Items);
        Assert.Equal(new[] { "2025/26" }, FeedSteps.Texts(AppHarness.RowOf(seasons, tables.Season.Items[1])));
        AppHarness.TapItem(seasons, tables.Season.Items[1]);
        await AppHarness.Until(() => tables.Items.Count == 1);
        Assert.Equal("Premier League", Assert.Single(tables.Items).Tab);
        Assert.Equal("26", tables.Season.SelectedItem.ID);
        Assert.Equal(tables.Items, await TeamRoute.PagesFor(screen, tables.Items));

        // A team row loads the team's seasons and their tournaments.
        var teams = await TeamRoute.List(screen.View, () => tables.Title.Items);
        Assert.Equal(new[] { "Youth team" }, FeedSteps.Texts(AppHarness.RowOf(teams, tables.Title.Items[1])));
        AppHarness.TapItem(teams, tables.Title.Items[1]);
        await AppHarness.Until(() => tables.Items.FirstOrDefault()?.Tab == "Youth League");
        Assert.Equal("127", tables.Season.SelectedItem.ID);
    }

    [Fact]
    public async Task Job37_team_screen_lists_squad_and_coaches_by_team()
    {
        await using var app = await AppHarness.Start();
        var team = await OpenTeam(app);
        Assert.Equal(new[] { "GOALKEEPERS", "DEFENDERS", "MIDFIELDERS", "FORWARDS" }, team.PlayersItems.Select(g => g.Title));
        Assert.Equal(new[] { "Robert Lindqvist", "Anna Moretti" }, team.CoachesItems.Single().Items.Select(c => c.Name));

        // The players page lists the squad, the coaches page the coaches (a row: photo, number, name, age and citizenship); a row tap opens the person.
        var screen = app.ScreenOf(team);
        var pages = TeamRoute.Pages(screen);
        var player = AppHarness.Row(await TeamRoute.List(pages[0].View, () => team.PlayersItems), 0);
        Assert.Equal(new[] { "1", "Tom Weller", "29 years, England" }, FeedSteps.Texts(player));
        Assert.Equal("https://img.club.example/people/301-small.jpg", Preview(player));
        var coaches = await TeamRoute.List(pages[1].View, () => team.CoachesItems);
        Assert.Equal(new[] { null, "Anna Moretti", null }, FeedSteps.Texts(AppHarness.Row(coaches, 1)));
        var coach = await app.Opens<PersonViewModel>(() => AppHarness.TapRow(coaches, 1));
        Assert.Equal("ANNA MORETTI", coach.PersonName);
        Assert.DoesNotContain(coach.Items, p => p is PersonStatsPageViewModel);
        await app.Back(coach);

        screen = app.ScreenOf(team);
        var teams = await TeamRoute.List(screen.View, () => team.Title.Items);
        Assert.Equal(new[] { "Youth team" }, FeedSteps.Texts(AppHarness.RowOf(teams, team.Title.Items[1])));
        AppHarness.TapItem(teams, team.Title.Items[1]);
        await AppHarness.Until(() => team.PlayersItems.FirstOrDefault()?.Title == "PLAYERS" && !team.Loading);
        Assert.Equal(2, team.PlayersItems.Single().Items.Count);
        Assert.Equal("Peter Walsh", team.CoachesItems.Single().Items.Single().Name);
        Assert.NotNull(await TeamRoute.List(TeamRoute.Pages(screen)[0].View, () => team.PlayersItems));
    }

    [Fact]
    public async Task Job38_person_info_shows_bio_achievements_and_pages_news()
    {
        var data = AppHarness.Data();
        foreach (var person in data.SelectTokens("$['v2/teams'][*].Players[?(@.Id == '306')]"))
            person["Photo"] = "https://img.club.example/people/306-cover.jpg";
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
        var info = await StartPage<PersonInfoPageViewModel>(app, hale);
        await AppHarness.Until(() => info.Items.OfType<PersonInfoNewsItemVM>().Any());
        var page = TeamRoute.PageOf(app, hale, info).View;
        var list = await TeamRoute.List(page, () => info.Items);
        // The screen shows the person's name; the page their photos, number, name, role and personal data.
        AppHarness.Labelled(app.ScreenOf(hale).View, "DANIEL HALE");
        Assert.Equal(new[] { "https://img.club.example/people/306-cover.jpg", "https://img.club.example/people/306-small.jpg" },
            AppHarness.Views(page).OfType<Android.Widget.ImageView>().Take(2).Select(i => i.ImageUri?.ToString()));
        Assert.Equal(new[] { "9", "Daniel Hale", "Forward" }, FeedSteps.Texts(page).Take(3));
        var personData = AppHarness.List(page, info.PersonData);
        Assert.Equal(new[] { "Date of birth", "1998-08-17" }, FeedSteps.Texts(AppHarness.Row(personData, 0)));
        Assert.Equal(new[] { "Weight", "79" }, FeedSteps.Texts(AppHarness.Row(personData, 4)));

        Assert.Single(info.Items.OfType<PersonInfoShortStatsItemVM>());
        Assert.Single(info.Items.OfType<PersonInfoBiographyItemVM>());
        Assert.Single(info.Items.OfType<PersonInfoAchievementsItemVM>());
        var newsItem = info.Items.OfType<PersonInfoNewsItemVM>().Single();
        Assert.Equal(10, newsItem.Items.Count);
        // The list shows each block, then the news rows; showing its last row pages in more news.
        var blocksAndNews = info.Items.Cast<object>().Concat(newsItem.Items.Take(10)).ToList();
        var rows = Rows(list);
        Assert.Equal(blocksAndNews, rows.Take(info.Items.Count + 10).Select(r => r.DataContext));
        var achievements = info.Items.OfType<PersonInfoAchievementsItemVM>().Single();
        var achievementList = rows[info.Items.IndexOf(achievements)].ItemView.FindViewById<MvxRecyclerView>(Resource.Id.recyclerAchievements);
        Assert.Same(achievements.Items, achievementList.ItemsSource);
        // The rows show the parameters, the achievements, the news heading and each news' title and date.
        var stats = info.Items.OfType<PersonInfoShortStatsItemVM>().Single();
        var statList = AppHarness.List(rows[info.Items.IndexOf(stats)].ItemView, stats.Items);
        Assert.Equal(new[] { "Matches", "15", "Goals", "1", "Minutes", "800" }, stats.Items.SelectMany(p => FeedSteps.Texts(AppHarness.RowOf(statList, p))));
        Assert.Equal(new[] { "League champion", "2025/26" }, FeedSteps.Texts(AppHarness.Row(achievementList, 0)));
        Assert.Equal(new[] { "News" }, FeedSteps.Texts(rows[info.Items.IndexOf(newsItem)].ItemView));
        Assert.Equal(new[] { newsItem.Items[0].Title, newsItem.Items[0].Date }, FeedSteps.Texts(rows[info.Items.Count].ItemView));
        await AppHarness.Until(() => newsItem.Items.Count == 12);
        Assert.Equal(12, newsItem.Items.Count);

        var article = await app.Opens<NewsContentsPagesViewModel>(() => AppHarness.TapRow(list, info.Items.Count + 11));

        // The news block's heading opens the news list (in place of the screens before it).
        await app.Back(article);
        var all = await app.Opens<NewsViewModel>(() => AppHarness.Tap(rows[info.Items.IndexOf(newsItem)].ItemView));
        await AppHarness.Until(() => all.Items.Count > 0);
        Assert.Equal("Okafor named player of the month", FeedSteps.Texts(AppHarness.Row(AppHarness.List(app.ScreenOf(all).View, all.Items), 0))[0]);
        // A deeplink opens a person by id and type.
        Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>().NavigateTo("person://id=351&type=Coach");
        await AppHarness.Until(() => app.Screens.Shown.OfType<PersonViewModel>().Count() == 2);
        var coach = await app.Shown<PersonViewModel>();
        await AppHarness.Until(() => coach.Items.Count > 0);
        Assert.Equal("ROBERT LINDQVIST", coach.PersonName);
        Assert.Equal(coach.Items, await TeamRoute.PagesFor(app.ScreenOf(coach), coach.Items));
    }

    [Fact]
    public async Task Job39_player_statistics_follow_the_chosen_season()
    {
        await using var app = await AppHarness.Start();
        var hale = await OpenPlayer(app, "FORWARDS");
        var stats = await StartPage<PersonStatsPageViewModel>(app, hale);
        await AppHarness.Until(() => stats.Items.Count > 0);

        Assert.Equal(new[] { "27", "26" }, stats.Seasons.Items.Select(s => s.ID));
        Assert.Equal(2, stats.Items.Count);
        var page = TeamRoute.PageOf(app, hale, stats).View;
        // Each group's rows show its parameters, name and value.
        async Task<string[]> Rows()
        {
            var list = await TeamRoute.List(page, () => stats.Items);
            return stats.Items.SelectMany(g => g.Items).SelectMany(p => FeedSteps.Texts(AppHarness.RowOf(list, p))).ToArray();
        }
        Assert.Equal(new[] { "Matches", "16", "Goals", "7", "Assists", "4", "Matches", "3", "Goals", "2" }, await Rows());
        var season = AppHarness.Views(page).OfType<Android.Widget.TextView>().Single();
        Assert.Equal(stats.Seasons.Subtitle, season.Text);
        var seasons = ": " + string.Join(" | ", stats.Seasons.Items.Select(s => s.Tab));
        int Dialogs() => AppHarness.Logged("dialog").Count(d => d.EndsWith(seasons));
        season.PerformClick();
        await AppHarness.Until(() => Dialogs() == 1);
        // Back closes the season dialog; the next tap on the season opens it again, and the user picks a season in it.
        MvxMainThread.Run(() => Android.App.Dialog.Showing.Last().Cancel());
        season.PerformClick();
        await AppHarness.Until(() => Dialogs() == 2);
        Assert.Equal(2, Dialogs());
        MvxMainThread.Run(() => ((Android.App.AlertDialog)Android.App.Dialog.Showing.Last()).ChooseItem(1));
        Assert.Equal("26", stats.Seasons.SelectedItem.ID);
        Assert.Equal(stats.Seasons.Subtitle, season.Text);
        await AppHarness.Until(() => !stats.Loading);
        Assert.Equal(2, stats.Items.Count);
        Assert.Equal(10, (await Rows()).Length);
    }

    [Fact]
    public async Task Job40_person_media_opens_photos_and_videos()
    {
        var data = AppHarness.Data();
        var (photos, videos) = (data["v2/media/photo/person"], data["v2/media/video/person"]);
        data.Remove("v2/media/photo/person");
        data.Remove("v2/media/video/person");
        await using var app = await AppHarness.Start(data);
        var hale = await OpenPlayer(app, "FORWARDS");
        var page = await StartPage<PersonMediaPageViewModel>(app, hale);
        var media = page.MediaContentFrame;
        var view = TeamRoute.PageOf(app, hale, page).View;
        // A failed load shows the repeat button; once the server has the media, a tap on it loads them.
        var repeat = AppHarness.Views(view).OfType<Android.Widget.ImageButton>().Single();
        await AppHarness.Until(() => repeat.Visibility == Android.Views.ViewStates.Visible);
        await FeedSteps.Post(app, "v2/media/photo/person", photos);
        await FeedSteps.Post(app, "v2/media/video/person", videos);
        AppHarness.Tap(repeat);
        await AppHarness.Until(() => media.HasPhoto && media.HasVideos);
        Assert.Equal(Android.Views.ViewStates.Gone, repeat.Visibility);

        Assert.Equal(2, media.Photos.Count);
        // A photo row shows its preview, a video row its preview, title and date; a tap opens it.
        var photo = AppHarness.RowOf(await TeamRoute.List(view, () => media.Photos), media.Photos[1]);
        Assert.Equal("https://img.club.example/people/306/2-small.jpg", Preview(photo));
        var viewer = await app.Opens<PhotoViewerViewModel>(() => AppHarness.Tap(photo));
        await app.Back(viewer);
        // The captions count the person's photos and videos; a tap on one shows them all.
        viewer = await app.Opens<PhotoViewerViewModel>(() => AppHarness.Tap(AppHarness.Labelled(view, "2 photos")));
        Assert.Equal($"1 {GlobalResources.Of} 2", app.ScreenOf(viewer).View.FindViewById<Android.Widget.TextView>(Resource.Id.photoviewer_title_text_view).Text);
        await app.Back(viewer);
        var all = await app.Opens<VideoNewsViewModel>(() => AppHarness.Tap(AppHarness.Labelled(view, "1 video")));
        var allList = AppHarness.List(app.ScreenOf(all).View, all.Items);
        Assert.Equal(new[] { "Hale: we wanted it more" }, FeedSteps.RowTitles(allList));
        // The video list screen (job 20) plays the row tapped.
        var played = await app.Opens<VideoNewsContentViewModel>(() => AppHarness.TapItem(allList, all.Items.OfType<VideoNewsItemVm>().Single()));
        Assert.Equal("Hale: we wanted it more", played.Title);
        await app.Back(played);
        await app.Back(all);

        var row = AppHarness.RowOf(await TeamRoute.List(view, () => media.Videos), media.Videos.Single());
        Assert.Equal("https://img.club.example/video/203.jpg", Preview(row));
        Assert.Equal(new[] { "Hale: we wanted it more", media.Videos.Single().Date }, FeedSteps.Texts(row));
        var video = await app.Opens<VideoNewsContentViewModel>(() => AppHarness.Tap(row));
        Assert.NotNull(video);
    }

    /// <summary>Menu tab → Club → Team, loaded.</summary>
    private static async Task<TeamViewModel> OpenTeam(AppHarness app)
    {
        var menu = await FeedSteps.Tab<MenuViewModel>(app, TabType.Menu);
        await AppHarness.Until(() => menu.Items?.Any(g => g.Items?.Any(i => i.Type == MenuItemType.Team) == true) == true);
        var team = await MenuRoute.Tap<TeamViewModel>(app, menu, MenuItemType.Team);
        await AppHarness.Until(() => team.PlayersItems.Count > 0 && team.CoachesItems.Count > 0);
        return team;
    }

    /// <summary>Team screen → a tap on the first player of the group.</summary>
    private static async Task<PersonViewModel> OpenPlayer(AppHarness app, string group)
    {
        var team = await OpenTeam(app);
        // The players page lists the groups' players one after another.
        var players = await TeamRoute.List(TeamRoute.Pages(app.ScreenOf(team))[0].View, () => team.PlayersItems);
        AppHarness.TapRow(players, team.PlayersItems.TakeWhile(g => g.Title != group).Sum(g => g.Items.Count));
        var person = await app.Shown<PersonViewModel>();
        Assert.Equal(team.PlayersItems.Single(g => g.Title == group).Items[0].Name, person.Model.FullName);
        await AppHarness.Until(() => person.Items.Count > 0);
        return person;
    }

    /// <summary>The address of the image a row shows.</summary>
    private static string Preview(View row) => AppHarness.Views(row).OfType<Android.Widget.ImageView>().Single().ImageUri?.ToString();

    /// <summary>The rows of a list as it shows them: each made for its type and bound to its position, on the main thread.</summary>
    private static List<MvxRecyclerViewHolder> Rows(RecyclerView list) => MvvmCross.Base.MvxMainThread.Run(() =>
    {
        var adapter = list.GetAdapter();
        return Enumerable.Range(0, adapter.ItemCount).Select(i =>
        {
            var holder = adapter.CreateViewHolder(list, adapter.GetItemViewType(i));
            adapter.BindViewHolder(holder, i);
            return (MvxRecyclerViewHolder)holder;
        }).ToList();
    });

    /// <summary>Taps the tab of a page of the person screen: the pager shows the page, and starts it the first time it makes it.</summary>
    private static async Task<T> StartPage<T>(AppHarness app, PersonViewModel person) where T : class, IPersonPageViewModel
    {
        var page = person.Items.OfType<T>().Single();
        var screen = app.ScreenOf(person);
        var tabs = screen.View.FindViewById<TabLayout>(Resource.Id.tabs);
        await AppHarness.Until(() => tabs.TabCount == person.Items.Count);
        tabs.GetTabAt(person.Items.IndexOf(page)).Select();
        Assert.Same(page, screen.View.FindViewById<Meldabex.Droid.Phone.Base.Controls.MvxViewPager>(Resource.Id.viewPager).SelectedItem);
        Assert.True(page.Started);
        await AppHarness.Loaded((MvvmCross.ViewModels.IMvxViewModel)page);
        return page;
    }
}

/// <summary>Reaches a screen's content as a user does: its fragment, the pages its pager holds, its lists and their rows.</summary>
internal static class TeamRoute
{
    /// <summary>The page fragments the screen's pager holds, in page order.</summary>
    public static List<Fragment> Pages(Fragment screen) =>
        screen.ChildFragmentManager.Fragments.Where(p => p is IMvxFragmentView).OrderBy(p => p.Tag).ToList();

    /// <summary>The view models of the pages the screen's pager holds.</summary>
    public static IEnumerable<object> PageModels(Fragment screen) => Pages(screen).Select(p => ((IMvxFragmentView)p).ViewModel);

    /// <summary>The page fragment of a page of the screen of the view model.</summary>
    public static Fragment PageOf(AppHarness app, MvvmCross.ViewModels.IMvxViewModel viewModel, object page) =>
        Pages(app.ScreenOf(viewModel)).Single(p => ((IMvxFragmentView)p).ViewModel == page);

    /// <summary>The list in the view that shows the items, once it shows them (a change reaches the screen on the main thread).</summary>
    public static async Task<MvxRecyclerView> List(View root, Func<System.Collections.IEnumerable> items)
    {
        await AppHarness.Until(() => AppHarness.Views(root).OfType<MvxRecyclerView>().Any(l => ReferenceEquals(l.ItemsSource, items())));
        return AppHarness.Views(root).OfType<MvxRecyclerView>().Single(l => ReferenceEquals(l.ItemsSource, items()));
    }

    /// <summary>The view models of the pages, once the pager holds one page for each.</summary>
    public static async Task<IEnumerable<object>> PagesFor(Fragment screen, System.Collections.IEnumerable items)
    {
        await AppHarness.Until(() => PageModels(screen).SequenceEqual(items.Cast<object>()));
        return PageModels(screen);
    }

}
