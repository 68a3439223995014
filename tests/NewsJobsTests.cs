using Android.Text;
using Android.Text.Style;
using Android.Widget;
using Meldabex.Core.Resources.Global;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Cabinet.Profile;
using Meldabex.Core.ViewModels.Matches.Match;
using Meldabex.Core.ViewModels.Media;
using Meldabex.Core.ViewModels.Media.Items;
using Meldabex.Core.ViewModels.News.Items;
using Meldabex.Core.ViewModels.News.NewsContent;
using Meldabex.Core.ViewModels.PhotoNews.PhotoNewsContent;
using Meldabex.Core.ViewModels.TabBar.Items;
using Meldabex.Droid.Phone;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Controls;
using Meldabex.Droid.Phone.Views.Cabinet.Profile;
using Meldabex.Droid.Phone.Views.News.NewsContent;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.DroidX.RecyclerView;
using Xunit;

namespace Meldabex.Tests;

public class NewsJobsTests
{
    /// <summary>Tab Media, its News tab once the first page of the first category has loaded.</summary>
    private static async Task<MediaNewsTabViewModel> NewsTab(AppHarness app)
    {
        var media = await FeedSteps.Tab<MediaViewModel>(app, TabType.Media);
        var news = Assert.IsType<MediaNewsTabViewModel>(media.Tabs[0]);
        await AppHarness.Until(() => !news.Loading && news.Items.OfType<NewsItemVm>().Any());
        return news;
    }


    /// <summary>Opens the article pager from the News tab; the tapped article's page is the one shown.</summary>
    private static async Task<NewsContentPageViewModel> OpenArticle(AppHarness app, string title)
    {
        var tab = await NewsTab(app);
        var item = tab.Items.OfType<NewsItemVm>().Single(n => n.Title == title);
        var pages = await app.Opens<NewsContentsPagesViewModel>(() => tab.SelectionChangedCommand.Execute(item));
        await AppHarness.Until(() => pages.Items.Count > 0);
        return await ShowPage(app, pages, pages.CurrentPage);
    }

    /// <summary>Swipes the article pager to the page: the pager builds the page's fragment, which starts
    /// it, and reports the page to the view model.</summary>
    private static async Task<NewsContentPageViewModel> ShowPage(AppHarness app, NewsContentsPagesViewModel pages, int index)
    {
        var pager = app.Activity.SupportFragmentManager.Fragments.OfType<NewsContentsPagesFragment>()
            .Single(f => f.ViewModel == pages).View.FindViewById<MvxViewPager>(Resource.Id.vp_content);
        MvxMainThread.Run(() => { pager.CurrentItem = index; });
        var page = pages.Items[index];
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
        await AppHarness.Until(() => FeedSteps.RowTitles(list).Length == 12);
        Assert.Equal(new[] { "Academy trials in January", "Club TV launches a weekly show" }, FeedSteps.RowTitles(list).Skip(10));
        Assert.False(tab.CanLoadMore);

        var sheet = FeedSteps.FilterSheet(filter);
        Assert.Equal(new[] { "Club news", "Match reports" }, FeedSteps.RowTitles(sheet));
        AppHarness.TapItem(sheet, tab.Filter.Items[1]);
        await AppHarness.Until(() => tab.Items.Count(i => i is NewsItemVm) == 4);
        Assert.Equal("Match reports", filter.Text);
        Assert.Equal(new[] { "Live: Northport City v Meldabex", "Preview: Meldabex v Eastbrook Athletic",
            "Lindqvist after Riverside: a deserved win", "Report: Meldabex 2-1 Riverside United" }, FeedSteps.RowTitles(list));
    }

    [Fact]
    public async Task Job13_an_article_reads_swipes_to_more_articles_shares_and_opens_by_deeplink()
    {
        await using var app = await AppHarness.Start();
        var tab = await NewsTab(app);
        var pages = await app.Opens<NewsContentsPagesViewModel>(
            () => tab.SelectionChangedCommand.Execute(tab.Items.OfType<NewsItemVm>().ElementAt(1)));
        await AppHarness.Until(() => pages.Items.Count == 8);
        Assert.Equal(1, pages.CurrentPage);

        var page = await ShowPage(app, pages, 1);
        Assert.Equal("Hale signs a new contract until 2029", page.Title);
        Assert.Contains("<p>", page.HtmlContent);

        // The last page asks for more articles of the category.
        await ShowPage(app, pages, 7);
        await AppHarness.Until(() => pages.Items.Count > 8);
        Assert.Equal(new[] { "Academy trials in January", "Club TV launches a weekly show" }, pages.Items.TakeLast(2).Select(p => p.Title));

        pages.PageChangedCommand.Execute(0);
        pages.ShareCommand.Execute(null);
        await AppHarness.Until(() => AppHarness.Logged("share").Length == 1);
        Assert.EndsWith("Okafor named player of the month | https://club.example/news/1/", Assert.Single(AppHarness.Logged("share")));

        var linked = await app.Opens<NewsContentPageViewModel>(
            () => Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>().NavigateTo("news://id=4"));
        await AppHarness.Until(() => linked.HtmlContent != null && !linked.Loading);
        Assert.Equal("Christmas visit to the children's hospital", linked.Title);
        // Comments load once the article gives their id: no request without it, no false alert.
        Assert.Empty(AppHarness.Logged("alert"));
    }

    [Fact]
    public async Task Job14_comments_need_a_session_are_clipped_and_a_reply_is_posted_and_listed()
    {
        await using var app = await AppHarness.Start();
        var page = await OpenArticle(app, "Okafor named player of the month");
        await AppHarness.Until(() => page.CommentsItems.Count == 2);

        page.Comment = "";
        page.SendCommentCommand.Execute(null);
        Assert.Empty(AppHarness.Logged("alert"));
        page.Comment = "Great news";
        page.SendCommentCommand.Execute(null);
        Assert.Equal(new[] { GlobalResources.NeedAuth }, AppHarness.Logged("alert"));
        page.Comment = new string('a', 600);
        Assert.Equal(500, page.Comment.Length);

        await FeedSteps.SignIn(app);
        page.CommentsItems[0].ReplyCommand.Execute(null);
        Assert.Equal("@alex_fan, ", page.Comment);
        page.Comment += "see you at the Arena";
        page.SendCommentCommand.Execute(null);

        await AppHarness.Until(() => page.CommentsItems.Count == 3);
        Assert.Equal("@alex_fan, see you at the Arena", page.CommentsItems[2].Text);
        Assert.Equal("", page.Comment);
        var stored = await FeedSteps.Get(app, "v2/comments/news/1");
        Assert.Equal("@alex_fan, see you at the Arena", (string)stored.Last["text"]);

        // The new comment lists with its author, the signed-in user, whose profile it opens.
        var mine = page.CommentsItems[2];
        Assert.Equal(("u7", "alex_fan", "https://img.club.example/users/u7.jpg"), (mine.UserId, mine.UserName, mine.PhotoUrl));
        var profile = await app.Opens<ProfileViewModel>(() => mine.ShowProfileCommand.Execute(null));
        Assert.Equal("alex_fan", profile.Nickname);
    }

    [Fact]
    public async Task Job15_votes_change_a_comments_rating_on_the_server()
    {
        await using var app = await AppHarness.Start();
        await FeedSteps.SignIn(app);
        var page = await OpenArticle(app, "Okafor named player of the month");
        await AppHarness.Until(() => page.CommentsItems.Count == 2);

        page.CommentsItems[0].UpVoteCommand.Execute(null);
        await AppHarness.Until(() => page.CommentsItems[0].Rating == 5);
        page.CommentsItems[1].DownVoteCommand.Execute(null);
        await AppHarness.Until(() => page.CommentsItems[1].Rating == 1);

        Assert.Equal(new[] { 5.0, 1.0 }, page.CommentsItems.Select(c => c.Rating));
        var stored = await FeedSteps.Get(app, "v2/comments/news/1");
        Assert.Equal(new[] { 5, 1 }, stored.Select(c => (int)c["Rating"]));
    }

    [Fact]
    public async Task Job16_a_commenters_public_profile_shows_rating_links_and_visited_matches()
    {
        await using var app = await AppHarness.Start();
        var page = await OpenArticle(app, "Okafor named player of the month");
        await AppHarness.Until(() => page.CommentsItems.Count == 2);

        var shown = app.Screens.Shown.Count;
        page.CommentsItems[0].TryShowProfileCommand.Execute("");
        await Task.Delay(300);
        Assert.Equal(shown, app.Screens.Shown.Count);

        var profile = await app.Opens<ProfileViewModel>(() => page.CommentsItems[0].ShowProfileCommand.Execute(null));
        await AppHarness.Until(() => profile.Items.Count > 0);
        // The list's header shows the name, city, rating, up and down votes and the social links.
        var visited = app.Activity.SupportFragmentManager.Fragments.OfType<ProfileFragment>()
            .Single(f => f.ViewModel == profile).View.FindViewById<MvxRecyclerView>(Resource.Id.recycler);
        var header = AppHarness.Row(visited, 0);
        Assert.Equal(new[] { "alex_fan", "Meldabex", "35", "41", "6" }, FeedSteps.Texts(header));
        var socials = AppHarness.Views(header).OfType<MvxRecyclerView>().Single();
        Assert.NotEqual(0, ((ImageView)AppHarness.RowOf(socials, profile.SocialLinks[0])).ImageResourceId);
        AppHarness.TapItem(socials, profile.SocialLinks[0]);
        Assert.Equal(new[] { "https://twitter.example/alex_fan" }, AppHarness.Logged("browser"));
        // A tap on a visited match in the profile's list.
        var match = await app.Opens<MatchViewModel>(() => AppHarness.TapItem(visited, profile.Items[1]));
        await AppHarness.Until(() => match.InfoSection != null);
        Assert.Equal("WES", match.InfoSection.OnTheRoadTeam.Name);

        // A tap on "@alex_fan" in the text of a gallery's comment.
        var gallery = await app.Opens<PhotoNewsContentViewModel>(() => Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>().NavigateTo("photoNews://id=101"));
        await AppHarness.Until(() => gallery.CommentsItems.Count == 1);
        var comments = app.ScreenOf(gallery).View.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView);
        var text = AppHarness.RowOf(comments, gallery.CommentsItems[0]).FindViewById<TextView>(Resource.Id.contentTextView);
        var mention = Assert.Single(((ISpanned)text.TextFormatted).Spans);
        Assert.Equal("@alex_fan", text.Text[mention.Start..mention.End]);
        profile = await app.Opens<ProfileViewModel>(() => MvxMainThread.Run(() => ((ClickableSpan)mention.What).OnClick(text)));
        Assert.Equal("alex_fan", profile.Nickname);
    }
}
