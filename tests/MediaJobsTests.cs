/*
 * Drives the photo galleries and club TV videos through the app harness, checking the view models
 * and the views bound to them together. Private helpers at the top share the routes: Photos goes
 * through the menu, Gallery taps a gallery row and waits for its photos, GalleryHeader and
 * TapPhoto reach into the gallery's header row, and TvTab opens the media tab's second tab. Each
 * test starts a fresh app and waits on a model condition before asserting, because loading is
 * asynchronous. Effects that leave the app, such as browser opens and shares, are read back from
 * the harness log.
 */
using Android.Widget;
using Meldabex.Core.Resources.Global;
using Meldabex.Core.Resources.PhotoNews;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Matches;
using Meldabex.Core.ViewModels.Media;
using Meldabex.Core.ViewModels.Media.Items;
using Meldabex.Core.ViewModels.Menu.Models;
using Meldabex.Core.ViewModels.PhotoNews;
using Meldabex.Core.ViewModels.PhotoNews.Items;
using Meldabex.Core.ViewModels.PhotoNews.PhotoNewsContent;
using Meldabex.Core.ViewModels.PhotoViewer;
using Meldabex.Core.ViewModels.PhotoViewer.Items;
using Meldabex.Core.ViewModels.TabBar.Items;
using Meldabex.Core.ViewModels.VideoNews;
using Meldabex.Core.ViewModels.VideoNews.Items;
using Meldabex.Core.ViewModels.VideoNews.VideoNewsContent;
using Meldabex.Droid.Phone;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Controls;
using Meldabex.Droid.Phone.Views.PhotoNews;
using Meldabex.Droid.Phone.Views.PhotoNews.PhotoNewsContent;
using Meldabex.Droid.Phone.Views.PhotoViewer;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross;
using MvvmCross.Base;
using Xunit;

namespace Meldabex.Tests;

public class MediaJobsTests
{
    /// <summary>Tab Menu, then Media → Photos, once the first category's galleries have loaded.</summary>
    private static async Task<PhotoNewsViewModel> Photos(AppHarness app)
    {
        // The menu is opened first and its result is passed to Tap, which picks the Photos entry.
        var photos = await MenuRoute.Tap<PhotoNewsViewModel>(app, await MenuRoute.OpenMenu(app), MenuItemType.Photos);
        // Returns only once the first category's galleries are present, so callers can read Items
        // straight away.
        await AppHarness.Until(() => photos.Items.OfType<PhotoNewsItemVm>().Any());
        return photos;
    }

    /// <summary>The photo galleries screen's list (recyclerView) or its category list.</summary>
    private static MvxRecyclerView PhotosList(AppHarness app, int id)
        => app.Activity.SupportFragmentManager.Fragments.OfType<PhotoNewsFragment>().Single().View.FindViewById<MvxRecyclerView>(id);

    /// <summary>
    /// The gallery is picked by its title, which must be unique since Single throws otherwise.
    /// </summary>
    private static async Task<PhotoNewsContentViewModel> Gallery(AppHarness app, PhotoNewsViewModel photos, string title)
    {
        var item = photos.Items.OfType<PhotoNewsItemVm>().Single(g => g.Title == title);
        var gallery = await app.Opens<PhotoNewsContentViewModel>(() => AppHarness.TapItem(PhotosList(app, Resource.Id.recyclerView), item));
        // Items can be null before loading, so the null-conditional count keeps the wait false
        // until photos arrive.
        await AppHarness.Until(() => gallery.Items?.Count > 0 && !gallery.Loading);
        return gallery;
    }

    /// <summary>The gallery's header: the comment list's first row, with the photo pager and the tag list.</summary>
    private static Android.Views.View GalleryHeader(AppHarness app)
        => AppHarness.Row(app.Activity.SupportFragmentManager.Fragments.OfType<PhotoNewsContentFragment>().Last().View.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView), 0);

    /// <summary>Swipes the gallery's photo pager to the photo and taps it.</summary>
    private static void TapPhoto(AppHarness app, int position)
    {
        // The pager lives in row 0 of the gallery's list, next to the tag list.
        var pager = GalleryHeader(app).FindViewById<MvxViewPager>(Resource.Id.viewpager);
        // The pager is moved and its live item read in one main-thread call, so the view tapped is
        // the one at the requested position.
        AppHarness.Tap(MvxMainThread.Run(() => { pager.CurrentItem = position; return (Android.Views.View)pager.LiveItems[position]; }));
    }

    /// <summary>Tab Media, its Club TV tab once the first category has loaded.</summary>
    private static async Task<MediaMeldabexTvTabViewModel> TvTab(AppHarness app)
    {
        // Tabs returns the media view model once its tab is shown.
        var media = await FeedSteps.Tab<MediaViewModel>(app, TabType.Media);
        // The Club TV tab is index 1 of the media tabs; IsType checks its type and returns it
        // cast.
        var tv = Assert.IsType<MediaMeldabexTvTabViewModel>(media.Tabs[1]);
        await AppHarness.Until(() => tv.Items.OfType<VideoNewsItemVm>().Any());
        return tv;
    }

    [Fact]
    public async Task Job17_photo_galleries_are_listed_by_category()
    {
        await using var app = await AppHarness.Start();
        var photos = await Photos(app);

        // The two categories come in this order, and the first category's galleries are listed on
        // entry.
        Assert.Equal(new[] { "Matches", "Training" }, photos.Title.Items.Select(c => c.Title));
        Assert.Equal(new[] { "Meldabex 2-1 Riverside United", "Meldabex 3-0 Westfield Town" },
            photos.Items.OfType<PhotoNewsItemVm>().Select(g => g.Title));

        var categories = PhotosList(app, Resource.Id.photonews_categories_recycler_view);
        var galleries = PhotosList(app, Resource.Id.recyclerView);
        // The category list's second row shows the Training title.
        Assert.Equal("Training", AppHarness.Row(categories, 1).FindViewById<TextView>(Resource.Id.titleTextView).Text);
        var first = photos.Items.OfType<PhotoNewsItemVm>().First();
        // A gallery row shows its title then its date, in that order.
        Assert.Equal(new[] { first.Title, first.Date }, FeedSteps.Texts(AppHarness.RowOf(galleries, first)));
        AppHarness.TapItem(categories, photos.Title.Items[1]);
        // Selecting the second category reloads the list down to its single gallery.
        await AppHarness.Until(() => photos.Items.OfType<PhotoNewsItemVm>().Count() == 1);
        var training = photos.Items.OfType<PhotoNewsItemVm>().Single();
        Assert.Equal("Training in the snow", FeedSteps.Texts(AppHarness.RowOf(galleries, training))[0]);
    }

    [Fact]
    public async Task Job17_a_category_with_no_galleries_shows_none()
    {
        // Removing every gallery with categoryId 2 leaves the second category empty.
        var data = AppHarness.Data();
        ((Newtonsoft.Json.Linq.JArray)data["v2/media/photo"]).Where(g => (string)g["categoryId"] == "2").ToList().ForEach(g => g.Remove());
        await using var app = await AppHarness.Start(data);
        var photos = await Photos(app);
        AppHarness.TapItem(PhotosList(app, Resource.Id.photonews_categories_recycler_view), photos.Title.Items[1]);
        // The wait ends when the reloaded list holds no gallery items.
        await AppHarness.Until(() => !photos.Items.OfType<PhotoNewsItemVm>().Any());
        Assert.Empty(photos.Items.OfType<PhotoNewsItemVm>());
    }

    [Fact]
    public async Task Job18_a_gallery_shows_its_photos_follows_its_tags_takes_comments_and_opens_by_deeplink()
    {
        await using var app = await AppHarness.Start();
        var gallery = await Gallery(app, await Photos(app), "Meldabex 2-1 Riverside United");

        // The gallery opened here has three photos.
        Assert.Equal(3, gallery.Items.Count);
        var header = GalleryHeader(app);
        // Its header: category, title and date above the tags and photos, the description and author below.
        Assert.Equal(new[] { "Matches", "Meldabex 2-1 Riverside United", "18:00, 06 dec 2026", "Meldabex 2-1 Riverside United.", $"{PhotoNewsResources.Author}: Club photographer" },
            FeedSteps.Texts(header));
        // Same checks that the pager is bound to the model's own collection.
        Assert.Same(gallery.Items, header.FindViewById<MvxViewPager>(Resource.Id.viewpager).ItemsSource);
        var tags = header.FindViewById<MvxRecyclerView>(Resource.Id.viewPagerContentRecyclerView);
        Assert.Equal(new[] { "Meldabex", "Tickets" }, gallery.Tags.Select(t => ((TextView)AppHarness.RowOf(tags, t)).Text));
        // The second tag opens outside the app, so the browser log holds exactly that one entry.
        AppHarness.TapItem(tags, gallery.Tags[1]);
        Assert.Equal(new[] { "https://tickets.club.example/" }, AppHarness.Logged("browser"));

        // The comment is sent only after signing in.
        await FeedSteps.SignIn(app);
        var screen = app.ScreenOf(gallery).View;
        FeedSteps.SendComment(screen, "What a night");
        // The new comment appears in the model after sending, so it is waited for.
        await AppHarness.Until(() => gallery.CommentsItems.Count == 1);
        var comments = screen.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView);
        Assert.Equal(new[] { "alex_fan", "What a night" }, FeedSteps.Texts(AppHarness.RowOf(comments, gallery.CommentsItems[0])));
        // The comment is also read back from the stored comments of gallery 102, so the shown list
        // and the stored record are both checked.
        Assert.Equal("What a night", (string)(await FeedSteps.Get(app, "v2/comments/photo/102")).Single()["text"]);

        // The first tag opens the matches screen inside the app.
        await app.Opens<MatchesViewModel>(() => AppHarness.TapItem(tags, gallery.Tags[0]));

        var linked = await app.Opens<PhotoNewsContentViewModel>(
            () => Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>().NavigateTo("photoNews://id=101"));
        // The deeplinked gallery 101 also has three photos; its header's second text is its title.
        await AppHarness.Until(() => linked.Items?.Count == 3);
        Assert.Equal("Meldabex 3-0 Westfield Town", FeedSteps.Texts(GalleryHeader(app))[1]);
    }

    [Fact]
    public async Task Job19_the_photo_viewer_swipes_shares_and_closes()
    {
        await using var app = await AppHarness.Start();
        var gallery = await Gallery(app, await Photos(app), "Meldabex 2-1 Riverside United");

        // Tapping photo index 1 opens the viewer on the second of three photos.
        var viewer = await app.Opens<PhotoViewerViewModel>(() => TapPhoto(app, 1));
        // The viewer's pager holds the photos and shows the one tapped; a swipe shows the next.
        var screen = app.Activity.SupportFragmentManager.Fragments.OfType<PhotoViewerFragment>().Single().View;
        var pager = screen.FindViewById<MvxViewPager>(Resource.Id.viewpager);
        var title = screen.FindViewById<TextView>(Resource.Id.photoviewer_title_text_view);
        // The title reads position plus one, the Of resource text and the photo count.
        Assert.Equal($"2 {GlobalResources.Of} 3", title.Text);
        Assert.Equal((3, 1), (pager.Adapter.ItemsSource.Cast<PhotoItemVM>().Count(), pager.CurrentItem));
        Assert.Equal("https://img.club.example/media/102/2.jpg", viewer.Items[viewer.SelectedIndex].ImageUrl);
        // Setting CurrentItem directly updates the title, so the title follows the pager position.
        pager.CurrentItem = 2;
        Assert.Equal($"3 {GlobalResources.Of} 3", title.Text);

        screen.FindViewById(Resource.Id.photoviewer_share_view).PerformClick();
        // The single share entry ends with the gallery description and its page address.
        Assert.EndsWith("Meldabex 2-1 Riverside United. | https://club.example/media/102/", Assert.Single(AppHarness.Logged("share")));
        screen.FindViewById(Resource.Id.photoviewer_close_view).PerformClick();
        // The viewer closes asynchronously after the close button click.
        await AppHarness.Until(() => app.Screens.Closed.Contains(viewer));
        Assert.Contains(viewer, app.Screens.Closed);

        // Reopening from the first photo shows position 1 of 3, so the viewer starts from the
        // photo tapped each time.
        viewer = await app.Opens<PhotoViewerViewModel>(() => TapPhoto(app, 0));
        Assert.Equal($"1 {GlobalResources.Of} 3", viewer.Title);
    }

    [Fact]
    public async Task Job20_club_tv_videos_are_listed_by_category_and_open()
    {
        await using var app = await AppHarness.Start();
        var tv = await TvTab(app);
        var page = await FeedSteps.MediaPage(app, tv);
        var list = page.FindViewById<MvxRecyclerView>(Resource.Id.content_recycler_view);
        // The filter button shows the category currently chosen.
        var filter = page.FindViewById<ActionSheetButton>(Resource.Id.filterActionSheetButton);

        Assert.Equal("Highlights", filter.Text);
        // The first category's videos are listed by title in this order.
        Assert.Equal(new[] { "Okafor's winner from every angle", "Highlights: Meldabex 2-1 Riverside United" }, FeedSteps.RowTitles(list));

        // FilterSheet opens the category choices as a list.
        var sheet = FeedSteps.FilterSheet(filter);
        Assert.Equal(new[] { "Highlights", "Interviews" }, FeedSteps.RowTitles(sheet));
        AppHarness.TapItem(sheet, tv.Filter.Items[1]);
        // The list reloads after the choice, so the test waits for the new first title.
        await AppHarness.Until(() => tv.Items.OfType<VideoNewsItemVm>().First().Title == "Lindqvist before Northport");
        Assert.Equal("Interviews", filter.Text);
        Assert.Equal(new[] { "Lindqvist before Northport", "Hale: we wanted it more" }, FeedSteps.RowTitles(list));

        // Tapping the last video opens its content screen with the matching title.
        var video = await app.Opens<VideoNewsContentViewModel>(() => AppHarness.TapItem(list, tv.Items.OfType<VideoNewsItemVm>().Last()));
        Assert.Equal("Hale: we wanted it more", video.Title);
    }

    [Fact]
    public async Task Job21_a_video_plays_follows_its_tag_takes_comments_and_opens_by_deeplink()
    {
        await using var app = await AppHarness.Start();
        var tv = await TvTab(app);
        var list = (await FeedSteps.MediaPage(app, tv)).FindViewById<MvxRecyclerView>(Resource.Id.content_recycler_view);
        var video = await app.Opens<VideoNewsContentViewModel>(() => AppHarness.TapItem(list, tv.Items.OfType<VideoNewsItemVm>().Last()));
        // The screen is used only when the video address is set and loading is over.
        await AppHarness.Until(() => video.VideoUrl != null && !video.Loading);

        Assert.Equal("https://video.club.example/201.mp4", video.VideoUrl);
        // The header (the story list's first row) plays the video in its web view; a link tapped there opens in the browser.
        var header = AppHarness.Row(app.ScreenOf(video).View.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView), 0);
        // The video's web view sits in the header, row 0 of the screen's list.
        var player = header.FindViewById<Android.Webkit.WebView>(Resource.Id.videoWebView);
        await AppHarness.Until(() => player.Url == video.VideoUrl);
        // The web view shows the video address and nothing has gone to the browser yet, so loading
        // the video itself stays in the app.
        Assert.Equal((video.VideoUrl, 0), (player.Url, AppHarness.Logged("browser").Length));
        // Navigating the web view elsewhere on the main thread goes to the browser instead, giving
        // exactly one browser entry.
        MvxMainThread.Run(() => player.Navigate("https://club.example/tv/"));
        Assert.Equal(new[] { "https://club.example/tv/" }, AppHarness.Logged("browser"));
        // The tag row in the header shows its name and opens what it links to.
        var tags = header.FindViewById<MvxRecyclerView>(Resource.Id.tagsRecyclerView);
        // Single also checks that this video has exactly one tag.
        var tag = Assert.Single(video.Tags);
        Assert.Equal("Meldabex", AppHarness.RowOf(tags, tag).FindViewById<TextView>(Resource.Id.nameTextView).Text);

        // The comment is sent only after signing in.
        await FeedSteps.SignIn(app);
        FeedSteps.SendComment(app.ScreenOf(video).View, "Goal of the season");
        await AppHarness.Until(() => video.CommentsItems.Count == 1);
        var comments = app.ScreenOf(video).View.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView);
        Assert.Equal(new[] { "alex_fan", "Goal of the season" }, FeedSteps.Texts(AppHarness.RowOf(comments, video.CommentsItems[0])));
        // The comment is read back from the stored comments of video 201 as well as from the shown
        // list.
        Assert.Equal("Goal of the season", (string)(await FeedSteps.Get(app, "v2/comments/video/201")).Single()["text"]);

        // The tag opens the matches screen inside the app.
        await app.Opens<MatchesViewModel>(() => AppHarness.TapItem(tags, tag));

        var linked = await app.Opens<VideoNewsContentViewModel>(
            () => Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>().NavigateTo("videoNews://id=204"));
        // The deeplinked video's address is set after it opens, so it is waited for before title
        // and address are compared.
        await AppHarness.Until(() => linked.VideoUrl != null);
        Assert.Equal(("Lindqvist before Northport", "https://video.club.example/204.mp4"), (linked.Title, linked.VideoUrl));
    }
}
