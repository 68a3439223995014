/*
 * These tests cover the podcasts part of the Media tab: the category filter, the new-episode strip
 * and podcast grid, the podcast, episode, favourites and new-episodes pages, and the favourite and
 * share actions. Every test goes through PodcastsPage, which sets the culture to Russian before
 * opening the tab, so the expected labels are Russian. Content arrives asynchronously, so each
 * test waits with AppHarness.Until on view model or view state and then compares both the view
 * model and the rendered views. Favourites are verified against the harness server through
 * SelectedIds rather than against app state.
 */
using System.Globalization;
using Android.Views;
using Android.Widget;
using DeviceServices;
using Meldabex.Core;
using Meldabex.Core.ViewModels;
using Meldabex.Core.ViewModels.Media;
using Meldabex.Core.ViewModels.Media.Items.Podcasts;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.MediaPodcastsButtonsSection;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.MeldabexPodcastsSection;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.NewEpisodesSection;
using Meldabex.Core.ViewModels.TabBar.Items;
using Meldabex.Droid.Phone;
using Meldabex.Droid.Phone.Base.Controls.SlidingTabs;
using Meldabex.Droid.Phone.Controls;
using Meldabex.Droid.Phone.Views.Media;
using MvvmCross.Base;
using MvvmCross.DroidX.RecyclerView;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Meldabex.Tests;

public class PodcastJobsTests
{
    [Fact]
    public async Task Job22_podcasts_tab_lists_new_episodes_and_podcasts_of_the_chosen_category()
    {
        await using var app = await AppHarness.Start();
        var (tab, page) = await PodcastsPage(app);
        Assert.True(tab.IsSelected);
        var podcasts = tab.Items.OfType<MeldabexPodcastsSectionViewModel>().Single();
        var newEpisodes = page.FindViewById(Resource.Id.newEpisodesLinearLayout);
        var grid = page.FindViewById<MvxRecyclerView>(Resource.Id.podcasts_recycler_view);
        // Both the strip and the grid fill asynchronously; the test waits for two new-episode
        // titles and one grid row before asserting on either.
        await AppHarness.Until(() => Titles(newEpisodes).Length == 2 && FeedSteps.RowTitles(grid).Length == 1);

        Assert.Equal(new[] { "Club talk", "Matchday" }, tab.Filter.Items.Select(c => c.Title));
        // The buttons strip holds a single button, which Job26 opens as the favourites page.
        Assert.Equal(new[] { "ИЗБРАННЫЕ ЭПИЗОДЫ" }, Titles(page.FindViewById(Resource.Id.buttonsLinearLayout)));
        Assert.Equal(new[] { "Northport preview", "Weller: life between the posts" }, Titles(newEpisodes));
        Assert.Equal("The Dressing Room", Assert.Single(FeedSteps.RowTitles(grid)));

        // Choosing the second category reloads the podcasts section, and the grid then shows that
        // category's single podcast.
        tab.Filter.SelectionChangedCommand.Execute(tab.Filter.Items[1]);
        await AppHarness.Until(() => podcasts.Items[0].Title == "Full Time");
        Assert.Equal("Full Time", Assert.Single(FeedSteps.RowTitles(grid)));
    }

    [Fact]
    public async Task Job23_podcast_page_lists_its_episodes()
    {
        await using var app = await AppHarness.Start();
        var (tab, page) = await PodcastsPage(app);
        var podcasts = tab.Items.OfType<MeldabexPodcastsSectionViewModel>().Single();
        var newEpisodes = tab.Items.OfType<NewEpisodesSectionViewModel>().Single();
        await AppHarness.Until(() => podcasts.Items.Count > 0 && newEpisodes.Items.Count > 0);

        // Tapping the first grid item opens The Dressing Room, whose episodes are expected in
        // descending order: 2, then 1.
        AppHarness.TapItem(page.FindViewById<MvxRecyclerView>(Resource.Id.podcasts_recycler_view), podcasts.Items[0]);
        var podcast = await app.Shown<MediaPodcastViewModel>();
        Assert.Equal("The Dressing Room", podcast.Podcast.Title);
        Assert.Equal(new[] { 2, 1 }, podcast.Episodes.Select(e => e.EpisodeId));
        await app.Back(podcast);

        // From a new episode of the other podcast, "all episodes" opens that podcast.
        AppHarness.Tap(NewEpisode(page, 0).FindViewById(Resource.Id.tapView));
        var episode = await app.Shown<MediaEpisodeViewModel>();
        AppHarness.Tap(app.ScreenOf(episode).View.FindViewById(Resource.Id.all_episodes_text_view));
        // The podcast page closed earlier still counts in Screens.Shown, so a count of two marks
        // the page opened from the episode.
        await AppHarness.Until(() => app.Screens.Shown.OfType<MediaPodcastViewModel>().Count() == 2);
        var other = await app.Shown<MediaPodcastViewModel>();
        Assert.Equal("Full Time", other.Podcast.Title);
        Assert.Equal(new[] { 4, 3 }, other.Episodes.Select(e => e.EpisodeId));
    }

    [Fact]
    public async Task Job24_episode_page_shows_its_timeline_and_shares_its_link()
    {
        await using var app = await AppHarness.Start();
        var (tab, page) = await PodcastsPage(app);
        var newEpisodes = tab.Items.OfType<NewEpisodesSectionViewModel>().Single();
        await AppHarness.Until(() => newEpisodes.Items.Count == 2);

        // The pairs are snapshotted with ToList; the index selects both the row to tap and the
        // expected number of episode pages shown so far.
        foreach (var (item, index) in newEpisodes.Items.Select((item, index) => (item, index)).ToList())
        {
            AppHarness.Tap(NewEpisode(page, index).FindViewById(Resource.Id.tapView));
            // Screens.Shown keeps the episode pages closed in earlier iterations, so page index +
            // 1 is the one just opened.
            await AppHarness.Until(() => app.Screens.Shown.OfType<MediaEpisodeViewModel>().Count() == index + 1);
            var episode = await app.Shown<MediaEpisodeViewModel>();
            Assert.Equal(item.Title, episode.Episode.Title);
            Assert.False(episode.IsEmptyTimeLine);
            Assert.Equal(new[] { "Introduction", "The week at the club" }, episode.TimeLineItems.Select(t => t.Title));
            var timeline = (ViewGroup)app.ScreenOf(episode).View.FindViewById(Resource.Id.timeline_linear_layout);
            await AppHarness.Until(() => timeline.ChildCount == 2);
            // Compares each timeline row's time and title text, in order, with the view model's
            // timeline items.
            Assert.Equal(episode.TimeLineItems.Select(t => (t.TimeText, t.Title)), Enumerable.Range(0, timeline.ChildCount).Select(i => timeline.GetChildAt(i))
                .Select(row => (row.FindViewById<TextView>(Resource.Id.timeline_time_text_view).Text, row.FindViewById<TextView>(Resource.Id.cardDescriptionTextView).Text)));

            // Share, and the favourite check that follows it, end before the user goes back.
            var share = EpisodeButton(app, episode, 1);
            Assert.Equal("ПОДЕЛИТЬСЯ", Assert.Single(FeedSteps.Texts(share)));
            AppHarness.Tap(share);
            // Waits for the share entry that belongs to this iteration, then for the share command
            // to become executable again, before going back.
            await AppHarness.Until(() => DeviceLog.Entries.Count(e => e.Kind == "share") == index + 1);
            await AppHarness.Until(() => episode.Actions[1].ClickCommand.CanExecute(null));
            // Contains is used because the shared text may carry more than the link.
            Assert.Contains(item.ShareLink, DeviceLog.Entries.Last(e => e.Kind == "share").Text);
            await app.Back(episode);
        }
    }

    [Fact]
    public async Task Job25_favourite_button_adds_and_removes_the_episode_on_the_server()
    {
        await using var app = await AppHarness.Start();
        var (tab, page) = await PodcastsPage(app);
        var newEpisodes = tab.Items.OfType<NewEpisodesSectionViewModel>().Single();
        await AppHarness.Until(() => newEpisodes.Items.Count == 2);

        // On the episode page: the button follows what the server then holds.
        AppHarness.Tap(NewEpisode(page, 0).FindViewById(Resource.Id.tapView));
        var episode = await app.Shown<MediaEpisodeViewModel>();
        var favourite = episode.Actions[0];
        var button = EpisodeButton(app, episode, 0);
        Assert.Equal("ДОБАВИТЬ В ИЗБРАННОЕ", Assert.Single(FeedSteps.Texts(button)));
        AppHarness.Tap(button);
        await AppHarness.Until(() => favourite.TypeButton == TypeEpisodeButtonEnum.DeleteFromSelected);
        Assert.Equal("УДАЛИТЬ ИЗ ИЗБРАННОГО", Assert.Single(FeedSteps.Texts(button)));
        Assert.Equal(new[] { 4 }, await SelectedIds(app));

        // On an episode row: its action menu adds the other episode.
        var row = newEpisodes.Items[1];
        // The row's action menu loads asynchronously; touching "more" earlier could open an empty
        // sheet.
        await AppHarness.Until(() => row.ActionData.Items.Count > 0);
        AppHarness.Touch(NewEpisode(page, 1).FindViewById(Resource.Id.moreImageView));
        // The action sheet is the most recently shown dialog; its single recycler view holds the
        // rows.
        var sheet = AppHarness.Views(Android.App.Dialog.Showing.Last().Window.DecorView).OfType<MvxRecyclerView>().Single();
        Assert.Equal(new[] { "ДОБАВИТЬ В ИЗБРАННОЕ", "ПЕРЕЙТИ К ПОДКАСТУ", "ПОДЕЛИТЬСЯ" }, FeedSteps.RowTitles(sheet));
        AppHarness.TapRow(sheet, 0);
        // Adding goes to the server, so the server list is polled; the result [4, 2] shows the new
        // id appended after the existing one.
        await UntilAsync(async () => (await SelectedIds(app)).Length == 2);
        Assert.Equal(new[] { 4, 2 }, await SelectedIds(app));

        // Tapping the page button again removes episode 4, leaving only 2.
        AppHarness.Tap(button);
        await AppHarness.Until(() => favourite.TypeButton == TypeEpisodeButtonEnum.AddToSelected);
        Assert.Equal("ДОБАВИТЬ В ИЗБРАННОЕ", Assert.Single(FeedSteps.Texts(button)));
        Assert.Equal(new[] { 2 }, await SelectedIds(app));
    }

    [Fact]
    public async Task Job26_favourites_page_lists_selected_episodes_filtered_by_podcast()
    {
        var data = AppHarness.Data();
        var episodes = (JArray)data["v2/podcasts/episodes"];
        // Seeds the selected list with every episode except 2, using copies of the episode tokens,
        // before the harness starts with this data.
        data["v2/podcasts/selected"] = new JArray(episodes.Where(e => (int)e["Id"] != 2).Select(e => e.DeepClone()));
        await using var app = await AppHarness.Start(data);
        var (tab, page) = await PodcastsPage(app);
        var buttons = tab.Items.OfType<MediaPodcastsButtonSectionViewModel>().Single();
        await AppHarness.Until(() => buttons.Items.Count > 0);

        // The strip shows the one button, "Selected" (job 22).
        AppHarness.Touch(((ViewGroup)page.FindViewById(Resource.Id.buttonsLinearLayout)).GetChildAt(0));
        var selected = await app.Shown<MediaSelectedEpisodesViewModel>();
        Assert.True(selected.IsHaveSelectedEpisodes);
        // The favourites page lists the seeded ids 1, 3 and 4.
        Assert.Equal(new[] { 1, 3, 4 }, selected.SelectedEpisodesItems.Select(e => e.EpisodeId));
        Assert.True(selected.ShowFilter);
        // The filter starts with an "all" entry, followed by one entry per podcast.
        Assert.Equal(new[] { "Все", "The Dressing Room", "Full Time" }, selected.Filter.Items.Select(c => c.Title));

        // The filter button opens its sheet, whose rows show the podcasts; a tap on one filters.
        var button = app.ScreenOf(selected).View.FindViewById<ActionSheetButton>(Resource.Id.filter_action_sheet_button);
        var rows = FeedSteps.FilterSheet(button);
        Assert.Equal(selected.Filter.Items.Select(c => c.Title), FeedSteps.RowTitles(rows));
        // Row 2 is the second podcast, Full Time, which leaves its episodes 3 and 4.
        AppHarness.TapRow(rows, 2);
        await AppHarness.Until(() => selected.SelectedEpisodesItems.Count == 2);
        Assert.Equal(new[] { 3, 4 }, selected.SelectedEpisodesItems.Select(e => e.EpisodeId));
    }

    [Fact]
    public async Task Job27_new_episodes_page_lists_every_new_episode()
    {
        await using var app = await AppHarness.Start();
        var (_, podcasts) = await PodcastsPage(app);

        // The new-episodes "more" link opens the full list, newest id first: 4, then 2.
        AppHarness.Touch(podcasts.FindViewById(Resource.Id.moreTextView));
        var page = await app.Shown<NewEpisodesViewModel>();
        Assert.Equal(new[] { 4, 2 }, page.Items.Select(e => e.EpisodeId));
        var list = AppHarness.List(app.ScreenOf(page).View, page.Items);
        Assert.Equal(new[] { "Northport preview", "Weller: life between the posts" }, FeedSteps.RowTitles(list));

        // Row 1 is episode 2, so its page must show that episode's title.
        AppHarness.TapRow(list, 1);
        var episode = await app.Shown<MediaEpisodeViewModel>();
        Assert.Equal("Weller: life between the posts", episode.Episode.Title);
    }

    /// <summary>Switches the UI to Russian (the Podcasts tab exists only then) and opens tab Media → Podcasts, with the page's view.</summary>
    private static async Task<(MediaPodcastsTabViewModel Tab, View Page)> PodcastsPage(AppHarness app)
    {
        // The culture must be set before the Media tab opens, because the Podcasts tab exists only
        // under Russian.
        AppSettings.SettingsCulture = new CultureInfo("ru-RU");
        var media = await FeedSteps.Tab<MediaViewModel>(app, TabType.Media);
        var tab = media.Tabs.OfType<MediaPodcastsTabViewModel>().Single();
        var page = await FeedSteps.MediaPage(app, tab);
        // Returns only after loading ends and a category is selected, since every test reads the
        // filter and sections immediately afterwards.
        await AppHarness.Until(() => !tab.Loading && tab.Filter.SelectedItem != null);
        return (tab, page);
    }

    /// <summary>The row of the podcasts page's new episodes at the position.</summary>
    private static View NewEpisode(View page, int index) => ((ViewGroup)page.FindViewById(Resource.Id.newEpisodesLinearLayout)).GetChildAt(index);

    /// <summary>The episode page's action button row at the position (favourite, share).</summary>
    private static View EpisodeButton(AppHarness app, MediaEpisodeViewModel episode, int index) =>
        ((ViewGroup)app.ScreenOf(episode).View.FindViewById(Resource.Id.buttons_linear_layout)).GetChildAt(index);

    /// <summary>The titles (titleTextView) shown in a part of a page.</summary>
    private static string[] Titles(View part) =>
        AppHarness.Views(part).OfType<TextView>().Where(t => t.Id == Resource.Id.titleTextView).Select(t => t.Text).ToArray();

    /// <summary>
    /// Async counterpart of AppHarness.Until for server checks: it polls up to 100 times at 50 ms
    /// (about 5 s) and returns silently on timeout, leaving the following assertion to report the
    /// failure.
    /// </summary>
    private static async Task UntilAsync(Func<Task<bool>> condition)
    {
        for (var i = 0; i < 100 && !await condition(); i++)
            await Task.Delay(50);
    }

    /// <summary>
    /// Reads the selection straight from the harness server with a fresh HttpClient that is
    /// disposed after the call, keeping server order.
    /// </summary>
    private static async Task<int[]> SelectedIds(AppHarness app)
    {
        using var http = new HttpClient();
        var list = JArray.Parse(await http.GetStringAsync(app.Server.Url + "v2/podcasts/selected"));
        return list.Select(e => (int)e["Id"]).ToArray();
    }
}
