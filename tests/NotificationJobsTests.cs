using Android.App;
using Android.Views;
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
        app.Opens<NotificationDetailsViewModel>(
            () => Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>().NavigateTo("notification://id=" + id));

    [Fact]
    public async Task Job57_notification_details_copy_and_open_their_link()
    {
        await using var app = await AppHarness.Start();

        // Notification 99 has no data, so its screen never gets a link and copying must add
        // nothing to the clipboard log.
        var missing = await OpenNotification(app, "99");
        missing.CopyLinkCommand.Execute();
        Assert.Empty(AppHarness.Logged("clipboard"));
        // The user goes back once the screen says the notification could not be loaded.
        await AppHarness.Until(() => AppHarness.Logged("alert").Length > 0);
        await app.Back(missing);

        // Titles are taken from the TextView rather than the view model, so the check covers what
        // the screen actually renders.
        var titles = new List<string>();
        foreach (var id in new[] { "1", "2", "3" })
        {
            var details = await OpenNotification(app, id);
            // Title stays null until the load completes; reading the view earlier could find an
            // empty text.
            await AppHarness.Until(() => details.Title != null);
            // The screen shows the title; its "more" button, shown only when the notification has a link
            // (not 3), opens the sheet that copies and opens the link.
            var view = app.ScreenOf(details).View;
            titles.Add(view.FindViewById<TextView>(Resource.Id.titleTextView).Text);
            var more = view.FindViewById(Resource.Id.fragment_news_details_more);
            // Visibility is read through MvxMainThread.Run for the assertion: notification 3
            // expects Gone, while 1 and 2 expect Visible.
            Assert.Equal(id == "3" ? ViewStates.Gone : ViewStates.Visible, MvxMainThread.Run(() => more.Visibility));
            if (more.Visibility == ViewStates.Visible)
                foreach (var action in new[] { Resource.Id.layout_actionSheetPicker_copyLink, Resource.Id.layout_actionSheetPicker_showLink })
                {
                    // "More" is tapped again before each action so that copy and show-link each
                    // start from a freshly opened sheet.
                    AppHarness.Tap(more);
                    AppHarness.Tap(view.FindViewById(action));
                }
            await app.Back(details);
        }

        Assert.Equal(new[] { "Tickets for Meldabex v Eastbrook are on sale", "The winter collection is here", "The stadium gates open an hour earlier" }, titles);
        // Only notifications 1 and 2 have links, so each link must be copied once and opened once,
        // in that order.
        var links = new[] { "https://tickets.club.example/match/503/", "https://www.shop.club.example/winter/" };
        Assert.Equal(links, AppHarness.Logged("clipboard"));
        Assert.Equal(links, AppHarness.Logged("browser"));
    }

    [Fact]
    public async Task Job58_push_token_is_registered_and_the_popup_follows_its_deeplink()
    {
        await using var app = await AppHarness.Start();
        // The menu is opened and the user signed in first because the registered device is later
        // matched to the session's user guid.
        var menu = await MenuRoute.OpenMenu(app);
        await MenuRoute.SignIn();

        var firebase = new MeldabexFirebaseMessagingService();
        // The service is constructed directly and given a token, which is what starts registration
        // with the server.
        firebase.OnNewToken("fcm-token-71");
        JToken device = null;
        // Polls up to 50 times at 50 ms (about 2.5 s) for a stored device with this token; if none
        // appears, device stays null and the next assertion throws.
        for (var i = 0; i < 50 && device == null; i++, await Task.Delay(50))
            device = (await MenuRoute.Stored(app, "v2/push/devices")).LastOrDefault(d => (string)d["pushToken"] == "fcm-token-71");
        Assert.Equal(Mvx.IoCProvider.Resolve<ISessionService>().UserV2.Guid.ToString(), (string)device["userGuid"]);

        // Cast to the concrete service to reach IsShown and PerformClick.
        var popup = (OverscreenNotificationService)Mvx.IoCProvider.Resolve<IOverscreenNotificationService>();
        // Publishing this message with a deeplink is what makes the popup appear.
        Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new MenuShowPopupButtonMessage(this, "notification://id=2"));
        await AppHarness.Until(() => popup.IsShown);
        var details = await app.Opens<NotificationDetailsViewModel>(popup.PerformClick);

        await AppHarness.Until(() => details.Title != null);
        Assert.Equal("The winter collection is here", details.Title);
        // Following the popup must also hide it.
        Assert.False(popup.IsShown);
        await app.Back(details);

        // A push tapped while the app runs reaches MainActivity (pause, new intent, resume), which follows its deeplink.
        firebase.OnMessageReceived(new RemoteMessage("fcm", new Dictionary<string, string> { ["id"] = "71", ["msg"] = "Tickets on sale", ["deeplink"] = "notification://id=1" }));
        // The system notification manager must hold exactly one shown notification; sending its
        // ContentIntent stands for the user's tap.
        var push = Assert.Single(((NotificationManager)app.Activity.GetSystemService("notification")).Shown.Values);
        var tapped = await app.Opens<NotificationDetailsViewModel>(push.ContentIntent.Send);
        await AppHarness.Until(() => tapped.Title != null);
        Assert.Equal("Tickets for Meldabex v Eastbrook are on sale", tapped.Title);
    }
}
