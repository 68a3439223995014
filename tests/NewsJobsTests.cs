/*
 * Runs the news jobs end to end in the app harness. They cover the Media tab's news list with
 * paging and category switching, the all-news screen from home, and the article pager with loading
 * more, sharing and deeplinks. They also cover gallery comments with the length limit, replies,
 * votes and commenter profiles. NewsTab waits for the first page of the first category, and
 * ShowPage swipes the article pager and waits until that article is shown and loaded.
 * CommentedGallery opens gallery 101 by deeplink and waits for its single comment. Each test
 * starts its own app.
 */
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Meldabex.Core.Resources.Global;
using Meldabex.Core.Resources.News;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Cabinet.Profile;
using Meldabex.Core.ViewModels.Main;
using Meldabex.Core.ViewModels.Matches.Match;
using Meldabex.Core.ViewModels.Media;
using Meldabex.Core.ViewModels.Media.Items;
using Meldabex.Core.ViewModels.News;
using Meldabex.Core.ViewModels.News.Items;
using Meldabex.Core.ViewModels.News.NewsContent;
using Meldabex.Core.ViewModels.PhotoNews.PhotoNewsContent;
using Meldabex.Core.ViewModels.TabBar.Items;
using Meldabex.Droid.Phone;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Controls;
using Meldabex.Droid.Phone.Views.Cabinet.Profile;
using Meldabex.Droid.Phone.Views.Main;
using Meldabex.Droid.Phone.Views.News.NewsContent;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.DroidX.RecyclerView;
using Xunit;

namespace Meldabex.Tests;

/// <summary>
/// The asserts lean on the harness server's fixed data: two categories, twelve club news rows
/// across pages, four match reports and gallery 101 with one comment.
/// </summary>
public class NewsJobsTests
{
    /// <summary>Tab Media, its News tab once the first page of the first category has loaded.</summary>
    private static async Task<MediaNewsTabViewModel> NewsTab(AppHarness app)
    {
        var media = await FeedSteps.Tab<MediaViewModel>(app, TabType.Media);
        // The first Media tab must be the news tab. The wait needs loading finished and at least
        // one NewsItemVm, since Items can hold other kinds of row.
        var news = Assert.IsType<MediaNewsTabViewModel>(media.Tabs[0]);
        await AppHarness.Until(() => !news.Loading && news.Items.OfType<NewsItemVm>().Any());
        return news;
    }


    /// <summary>Swipes the article pager to the page: the pager builds the page's fragment, which starts
    /// it, and reports the page to the view model.</summary>
    private static async Task<NewsContentPageViewModel> ShowPage(AppHarness app, NewsContentsPagesViewModel pages, int index)
    {
        // The pager is taken from the one fragment bound to this pages view model. Single fails if
        // there are none or several.
        var pager = app.Activity.SupportFragmentManager.Fragments.OfType<NewsContentsPagesFragment>()
            .Single(f => f.ViewModel == pages).View.FindViewById<MvxViewPager>(Resource.Id.vp_content);
        // CurrentItem is set on the main thread. The fragment then starts the page and reports the
        // position back, and CurrentPage checks that below.
        MvxMainThread.Run(() => { pager.CurrentItem = index; });
        var page = pages.Items[index];
        // Shown, HTML present and not loading all must hold at once; a page merely swiped to is
        // not enough.
        await AppHarness.Until(() => app.Screens.Shown.Contains(page) && !string.IsNullOrEmpty(page.HtmlContent) && !page.Loading);
        Assert.Contains(page, app.Screens.Shown);
        Assert.Equal(index, pages.CurrentPage);
        return page;
    }

    [Fact]
    public async Task Job12_the_news_tab_pages_through_a_category_and_switches_category()
    {
        await using var app = await AppHarness.Start();
        var tab = await NewsTab(app);
        var page = await FeedSteps.MediaPage(app, tab);
        var list = page.FindViewById<MvxRecyclerView>(Resource.Id.content_recycler_view);
        var filter = page.FindViewById<ActionSheetButton>(Resource.Id.filterActionSheetButton);

        Assert.Equal("Club news", filter.Text);
        // The first page's rows; the rows down to its end ask for the next page.
        Assert.Equal("Okafor named player of the month", FeedSteps.RowTitles(list)[0]);
        // The first rows appear before the next page. Reaching 12 means the list asked for and
        // appended the next page, and CanLoadMore false then means the category has no more.
        await AppHarness.Until(() => FeedSteps.RowTitles(list).Length == 12);
        Assert.Equal(new[] { "Academy trials in January", "Club TV launches a weekly show" }, FeedSteps.RowTitles(list).Skip(10));
        Assert.False(tab.CanLoadMore);

        var sheet = FeedSteps.FilterSheet(filter);
        Assert.Equal(new[] { "Club news", "Match reports" }, FeedSteps.RowTitles(sheet));
        // Choosing the filter's second row reloads the list with that category: four news rows,
        // with the filter button now showing its name.
        AppHarness.TapItem(sheet, tab.Filter.Items[1]);
        await AppHarness.Until(() => tab.Items.Count(i => i is NewsItemVm) == 4);
        Assert.Equal("Match reports", filter.Text);
        Assert.Equal(new[] { "Live: Northport City v Meldabex", "Preview: Meldabex v Eastbrook Athletic",
            "Lindqvist after Riverside: a deserved win", "Report: Meldabex 2-1 Riverside United" }, FeedSteps.RowTitles(list));

        // All news (from home) switches its category by a category row.
        await FeedSteps.Tab<MainViewModel>(app, TabType.Main);
        var home = (MainFragment)app.ScreenOf(await FeedSteps.Home(app));
        // The all-news screen from home has its own category list, whose second row switches to
        // match reports.
        var news = await app.Opens<NewsViewModel>(() => home.AllNews.PerformClick());
        await AppHarness.Until(() => news.Items.Count > 0);
        var categories = AppHarness.List(app.ScreenOf(news).View, news.Title.Items);
        Assert.Equal(new[] { "Club news", "Match reports" }, FeedSteps.RowTitles(categories));
        AppHarness.TapRow(categories, 1);
        await AppHarness.Until(() => news.Items.Count(i => i is NewsItemVm) == 4);
        var shown = AppHarness.List(app.ScreenOf(news).View, news.Items);
        // The first news row's first text is checked on screen, not only in the model.
        Assert.Equal("Live: Northport City v Meldabex", FeedSteps.Texts(AppHarness.RowOf(shown, news.Items.OfType<NewsItemVm>().First()))[0]);
    }

    [Fact]
    public async Task Job13_an_article_reads_swipes_to_more_articles_shares_and_opens_by_deeplink()
    {
        await using var app = await AppHarness.Start();
        var tab = await NewsTab(app);
        var list = (await FeedSteps.MediaPage(app, tab)).FindViewById<MvxRecyclerView>(Resource.Id.content_recycler_view);
        // Tapping the second news row opens the pager at that article's index, 1, with eight
        // articles.
        var pages = await app.Opens<NewsContentsPagesViewModel>(() => AppHarness.TapItem(list, tab.Items.OfType<NewsItemVm>().ElementAt(1)));
        await AppHarness.Until(() => pages.Items.Count == 8);
        Assert.Equal(1, pages.CurrentPage);

        var page = await ShowPage(app, pages, 1);
        // Above the body: the category, title, date with author, and the photo's author.
        Assert.Equal(new[] { "Club news", "Hale signs a new contract until 2029", $"10:00, 13 dec 2026\n{NewsResources.Author}: Club press office", "Club photographer" },
            FeedSteps.Texts(TeamRoute.PageOf(app, pages, page).View));
        Assert.Contains("<p>", page.HtmlContent);

        // The last page asks for more articles of the category.
        await ShowPage(app, pages, 7);
        // Showing the last article, index 7, makes the pager load more. The two appended last
        // match the list's final rows from Job12.
        await AppHarness.Until(() => pages.Items.Count > 8);
        Assert.Equal(new[] { "Academy trials in January", "Club TV launches a weekly show" }, pages.Items.TakeLast(2).Select(p => p.Title));
        // No article comes twice: the next articles start after those the list had loaded.
        Assert.Equal(pages.Items.Count, pages.Items.Select(p => p.Title).Distinct().Count());

        await ShowPage(app, pages, 0);
        // Sharing from the first article logs a text that ends with the title, a bar and the
        // article's link.
        AppHarness.Tap(app.ScreenOf(pages).View.FindViewById(Resource.Id.shareView));
        await AppHarness.Until(() => AppHarness.Logged("share").Length == 1);
        Assert.EndsWith("Okafor named player of the month | https://club.example/news/1/", Assert.Single(AppHarness.Logged("share")));

        // The news deeplink opens one article on its own, outside the pager, with the same header
        // order.
        var linked = await app.Opens<NewsContentPageViewModel>(
            () => Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>().NavigateTo("news://id=4"));
        await AppHarness.Until(() => linked.HtmlContent != null && !linked.Loading);
        Assert.Equal(new[] { "Club news", "Christmas visit to the children's hospital", $"10:00, 11 Dec 2026\n{NewsResources.Author}: Club press office", "Club photographer" },
            FeedSteps.Texts(app.ScreenOf(linked).View));
        // The article opened alone shares too.
        AppHarness.Tap(app.ScreenOf(linked).View.FindViewById(Resource.Id.shareView));
        await AppHarness.Until(() => AppHarness.Logged("share").Length == 2);
        Assert.EndsWith("Christmas visit to the children's hospital | https://club.example/news/4/", AppHarness.Logged("share")[1]);
        // Comments load once the article gives their id: no request without it, no false alert.
        Assert.Empty(AppHarness.Logged("alert"));
    }

    /// <summary>Gallery 101 (by its deeplink) with its comment loaded; the screen's view and its comment list.</summary>
    private static async Task<(PhotoNewsContentViewModel Gallery, View Screen, MvxRecyclerView Comments)> CommentedGallery(AppHarness app)
    {
        // Waiting for one comment means the comment list has loaded before the screen's views are
        // used.
        var gallery = await app.Opens<PhotoNewsContentViewModel>(() => Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>().NavigateTo("photoNews://id=101"));
        await AppHarness.Until(() => gallery.CommentsItems.Count == 1);
        var screen = app.ScreenOf(gallery).View;
        return (gallery, screen, screen.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView));
    }

    [Fact]
    public async Task Job14_comments_need_a_session_are_clipped_and_a_reply_is_posted_and_listed()
    {
        await using var app = await AppHarness.Start();
        var (gallery, screen, comments) = await CommentedGallery(app);
        // The screen's single EditText is the comment input.
        var input = AppHarness.Views(screen).OfType<EditText>().Single();

        // Empty text raises no alert, while text without a session raises NeedAuth, so the session
        // check applies only to non-empty text.
        FeedSteps.SendComment(screen, "");
        Assert.Empty(AppHarness.Logged("alert"));
        FeedSteps.SendComment(screen, "Great news");
        Assert.Equal(new[] { GlobalResources.NeedAuth }, AppHarness.Logged("alert"));
        // Typing 600 characters leaves 500, the input's limit.
        AppHarness.Type(input, new string('a', 600));
        await AppHarness.Until(() => input.Text.Length == 500);
        Assert.Equal(500, input.Text.Length);

        await FeedSteps.SignIn(app);
        // The reply button fills the input with @, the author's nickname, a comma and a space. The
        // sent text keeps that prefix.
        AppHarness.Tap(AppHarness.RowOf(comments, gallery.CommentsItems[0]).FindViewById(Resource.Id.AnswerButton));
        await AppHarness.Until(() => input.Text == "@mia_north, ");
        Assert.Equal("@mia_north, ", input.Text);
        FeedSteps.SendComment(screen, input.Text + "see you at the Arena");

        // The new comment lists with its author, the signed-in user, whose profile it opens.
        await AppHarness.Until(() => gallery.CommentsItems.Count == 2);
        var mine = AppHarness.RowOf(comments, gallery.CommentsItems[1]);
        Assert.Equal(new[] { "alex_fan", "@mia_north, see you at the Arena" }, FeedSteps.Texts(mine));
        // After sending, the input empties and the server's last stored comment for gallery 101
        // carries the text.
        await AppHarness.Until(() => input.Text == "");
        Assert.Equal("", input.Text);
        var stored = await FeedSteps.Get(app, "v2/comments/photo/101");
        Assert.Equal("@mia_north, see you at the Arena", (string)stored.Last["text"]);
        // The row's first TextView is the author's name, and tapping it opens that user's profile.
        var profile = await app.Opens<ProfileViewModel>(() => AppHarness.Tap(AppHarness.Views(mine).OfType<TextView>().First()));
        Assert.Equal("alex_fan", profile.Nickname);
    }

    [Fact]
    public async Task Job15_votes_change_a_comments_rating_on_the_server()
    {
        await using var app = await AppHarness.Start();
        await FeedSteps.SignIn(app);
        var (gallery, _, comments) = await CommentedGallery(app);
        var comment = gallery.CommentsItems[0];
        var row = AppHarness.RowOf(comments, comment);

        // A like makes the rating 2 in both the view model and the server's stored comment.
        AppHarness.Tap(row.FindViewById(Resource.Id.LikeButton));
        await AppHarness.Until(() => comment.Rating == 2);
        Assert.Equal(2, (int)(await FeedSteps.Get(app, "v2/comments/photo/101")).Single()["Rating"]);
        // The down vote button beside it.
        AppHarness.Tap(AppHarness.Views(row.FindViewById(Resource.Id.messageLeftActionsView)).OfType<ImageButton>().Last());
        await AppHarness.Until(() => comment.Rating == 1);

        // The down vote brings it to 1. The view model's rating compares as a double, and the
        // server's as an int.
        Assert.Equal(1.0, comment.Rating);
        Assert.Equal(1, (int)(await FeedSteps.Get(app, "v2/comments/photo/101")).Single()["Rating"]);
    }

    [Fact]
    public async Task Job16_a_commenters_public_profile_shows_rating_links_and_visited_matches()
    {
        await using var app = await AppHarness.Start();
        var (gallery, _, comments) = await CommentedGallery(app);
        var row = AppHarness.RowOf(comments, gallery.CommentsItems[0]);

        var shown = app.Screens.Shown.Count;
        // TryShowProfileCommand with an empty name must open nothing. The count of shown screens
        // is compared after a fixed short delay.
        gallery.CommentsItems[0].TryShowProfileCommand.Execute("");
        await Task.Delay(300);
        Assert.Equal(shown, app.Screens.Shown.Count);

        // A tap on the comment's author.
        var author = AppHarness.Labelled(row, "mia_north");
        var profile = await app.Opens<ProfileViewModel>(() => AppHarness.Tap(author));
        Assert.Equal("mia_north", profile.Nickname);

        // A tap on "@alex_fan" in the comment's text.
        var text = row.FindViewById<TextView>(Resource.Id.contentTextView);
        // The text must carry exactly one span. Its Start..End slice is the mention, and its
        // ClickableSpan is clicked on the main thread as a tap would.
        var mention = Assert.Single(((ISpanned)text.TextFormatted).Spans);
        Assert.Equal("@alex_fan", text.Text[mention.Start..mention.End]);
        profile = await app.Opens<ProfileViewModel>(() => MvxMainThread.Run(() => ((ClickableSpan)mention.What).OnClick(text)));
        Assert.Equal("alex_fan", profile.Nickname);
        await AppHarness.Until(() => profile.Items.Count > 0);
        // The list's header shows the name, city, rating, up and down votes and the social links.
        var visited = app.Activity.SupportFragmentManager.Fragments.OfType<ProfileFragment>()
            .Single(f => f.ViewModel == profile).View.FindViewById<MvxRecyclerView>(Resource.Id.recycler);
        var header = AppHarness.Row(visited, 0);
        Assert.Equal(new[] { "alex_fan", "Meldabex", "35", "41", "6" }, FeedSteps.Texts(header));
        var socials = AppHarness.Views(header).OfType<MvxRecyclerView>().Single();
        // A non-zero ImageResourceId shows the social link got an icon, and tapping it logs its
        // link for the browser.
        Assert.NotEqual(0, ((ImageView)AppHarness.RowOf(socials, profile.SocialLinks[0])).ImageResourceId);
        AppHarness.TapItem(socials, profile.SocialLinks[0]);
        Assert.Equal(new[] { "https://twitter.example/alex_fan" }, AppHarness.Logged("browser"));
        // A tap on a visited match in the profile's list.
        var match = await app.Opens<MatchViewModel>(() => AppHarness.TapItem(visited, profile.Items[1]));
        // The match screen is waited on until its info section loads. The visited match is the
        // profile's second item, and its road team's name is checked.
        await AppHarness.Until(() => match.InfoSection != null);
        Assert.Equal("WES", match.InfoSection.OnTheRoadTeam.Name);
    }
}
