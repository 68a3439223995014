using Android.App;
using Android.Widget;
using Firebase.Messaging;
using Meldabex.Core;
using Meldabex.Core.Messages;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels;
using Meldabex.Core.ViewModels.Notifications.Details;
using Meldabex.Droid.Phone;
using Meldabex.Droid.Phone.Services.Implementation;
using Meldabex.Droid.Phone.Views.Notifications.Details;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Plugin.Messenger;
using Newtonsoft.Json.Linq;
using Vallelor.Droid.Services.Notification;
using Xunit;

namespace Meldabex.Tests;

public class NotificationJobsTests
{
    private static Task<NotificationDetailsViewModel> OpenNotification(AppHarness app, string id) =>
        MenuRoute.Next<NotificationDetailsViewModel>(app,
            () => Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>().NavigateTo("notification://id=" + id));

    /// <summary>Goes back from the screen (its back arrow) as a user would, and waits until its fragment is removed.</summary>
    internal static async Task Back(AppHarness app, BasePageViewModel screen)
    {
        screen.CloseCommand.Execute(null);
        await AppHarness.Until(() => app.Screens.Closed.Contains(screen));
        Assert.Contains(screen, app.Screens.Closed);
    }

    /// <summary>The fragment of MainActivity that shows the view model.</summary>
    internal static T Fragment<T>(AppHarness app, object viewModel) where T : AndroidX.Fragment.App.Fragment =>
        app.Activity.SupportFragmentManager.Fragments.OfType<T>().Single(f => ((MvvmCross.Platforms.Android.Views.IMvxFragmentView)f).ViewModel == viewModel);

    /// <summary>The view of a row of a list, as the list shows it: the row's holder made and bound to its item.</summary>
    internal static Android.Views.View Row(AndroidX.RecyclerView.Widget.RecyclerView list, int position)
    {
        Android.Views.View row = null;
        MvxMainThread.Run(() =>
        {
            var adapter = list.GetAdapter();
            var holder = adapter.CreateViewHolder(list, adapter.GetItemViewType(position));
            adapter.BindViewHolder(holder, position);
            row = holder.ItemView;
        });
        return row;
    }

    /// <summary>A tap on a row of a list.</summary>
    internal static void TapRow(AndroidX.RecyclerView.Widget.RecyclerView list, int position) => Tap(Row(list, position));

    /// <summary>A tap on the view, on the main thread.</summary>
    internal static void Tap(Android.Views.View view) => MvxMainThread.Run(() => { view.PerformClick(); });

    [Fact]
    public async Task Job57_notification_details_copy_and_open_their_link()
    {
        await using var app = await AppHarness.Start();

        var missing = await OpenNotification(app, "99");
        missing.CopyLinkCommand.Execute();
        Assert.Empty(AppHarness.Logged("clipboard"));
        await Back(app, missing);

        var titles = new List<string>();
        foreach (var id in new[] { "1", "2" })
        {
            var details = await OpenNotification(app, id);
            await AppHarness.Until(() => details.Title != null);
            // The screen shows the title; its "more" sheet copies and opens the link.
            var view = Fragment<NotificationDetailsFragment>(app, details).View;
            titles.Add(view.FindViewById<TextView>(Resource.Id.titleTextView).Text);
            foreach (var action in new[] { Resource.Id.layout_actionSheetPicker_copyLink, Resource.Id.layout_actionSheetPicker_showLink })
            {
                Tap(view.FindViewById(Resource.Id.fragment_news_details_more));
                Tap(view.FindViewById(action));
            }
            Assert.True(details.ShareAvailable);
            await Back(app, details);
        }

        Assert.Equal(new[] { "Tickets for Meldabex v Eastbrook are on sale", "The winter collection is here" }, titles);
        var links = new[] { "https://tickets.club.example/match/503/", "https://www.shop.club.example/winter/" };
        Assert.Equal(links, AppHarness.Logged("clipboard"));
        Assert.Equal(links, AppHarness.Logged("browser"));
    }

    [Fact]
    public async Task Job58_push_token_is_registered_and_the_popup_follows_its_deeplink()
    {
        await using var app = await AppHarness.Start();
        var menu = await MenuRoute.OpenMenu(app);
        await MenuRoute.SignIn();

        var firebase = new MeldabexFirebaseMessagingService();
        firebase.OnNewToken("fcm-token-71");
        JToken device = null;
        for (var i = 0; i < 50 && device == null; i++, await Task.Delay(50))
            device = (await MenuRoute.Stored(app, "v2/push/devices")).LastOrDefault(d => (string)d["pushToken"] == "fcm-token-71");
        Assert.Equal(Mvx.IoCProvider.Resolve<ISessionService>().UserV2.Guid.ToString(), (string)device["userGuid"]);

        var popup = (OverscreenNotificationService)Mvx.IoCProvider.Resolve<IOverscreenNotificationService>();
        Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new MenuShowPopupButtonMessage(this, "notification://id=2"));
        await AppHarness.Until(() => popup.IsShown);
        var details = await MenuRoute.Next<NotificationDetailsViewModel>(app, popup.PerformClick);

        await AppHarness.Until(() => details.Title != null);
        Assert.Equal("The winter collection is here", details.Title);
        Assert.False(popup.IsShown);
        await Back(app, details);

        // A push tapped while the app runs reaches MainActivity (pause, new intent, resume), which follows its deeplink.
        firebase.OnMessageReceived(new RemoteMessage("fcm", new Dictionary<string, string> { ["id"] = "71", ["msg"] = "Tickets on sale", ["deeplink"] = "notification://id=1" }));
        var push = Assert.Single(((NotificationManager)app.Activity.GetSystemService("notification")).Shown.Values);
        var tapped = await MenuRoute.Next<NotificationDetailsViewModel>(app, push.ContentIntent.Send);
        await AppHarness.Until(() => tapped.Title != null);
        Assert.Equal("Tickets for Meldabex v Eastbrook are on sale", tapped.Title);
    }
}
