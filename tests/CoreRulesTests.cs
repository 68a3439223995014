/*
 * Checks app-wide rules on a running app that AppHarness starts. Deeplink strings are either
 * turned into screens by the registered DeeplinkNavigationVmService or ignored. Every resource
 * class's static strings follow the UI culture that LocalizationService sets. The video comment
 * command refuses placeholder texts and any send while loading. Every service interface in the API
 * and Core assemblies resolves from the MvvmCross container. Each test starts its own app with
 * await using, so the harness is disposed even when an assertion fails; the only state the tests
 * share is the global Mvx.IoCProvider that a start fills.
 */
using System.Globalization;
using System.Reflection;
using Meldabex.Core.Resources.News;
using Meldabex.Core.Resources.PhotoNews;
using Meldabex.Core.Resources.VideoNews;
using Meldabex.Core.Services;
using Meldabex.Core.Services.Implementation;
using Meldabex.Core.ViewModels.Notifications.Details;
using Meldabex.Core.ViewModels.VideoNews.VideoNewsContent;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using Xunit;

namespace Meldabex.Tests;

/// <summary>
/// Rules of the app's own classes that the job tests do not reach: deeplink parsing, the language
/// switch of every resource class, the comment checks job 14 leaves out, and the registrations.
/// </summary>
public class CoreRulesTests
{
    [Fact]
    public async Task Deeplink_takes_the_key_and_the_last_segments_decoded_parameters_and_ignores_unknown_keys()
    {
        await using var app = await AppHarness.Start();
        var deeplinks = Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>();
        // Checking the concrete type ties the rest of the test to DeeplinkNavigationVmService
        // rather than to whatever else might be registered for the interface.
        Assert.IsType<DeeplinkNavigationVmService>(deeplinks);

        // The key before :// picks the screen, and only the last path segment carries the
        // parameters. The id here is percent-encoded, so the expected title only appears if it is
        // decoded before the notification is looked up.
        var details = await app.Opens<NotificationDetailsViewModel>(() => deeplinks.NavigateTo("notification://inbox/2026/id=%32"));
        await AppHarness.Until(() => details.Title != null);
        Assert.Equal("The winter collection is here", details.Title);

        var shown = app.Screens.Shown.Count;
        // An unknown key, a key in different case, an empty string and null must all leave the
        // screen stack unchanged, so key matching is case-sensitive.
        foreach (var ignored in new[] { "tickets://id=1", "Notification://id=1", "", null })
            deeplinks.NavigateTo(ignored);
        await deeplinks.NavigateToAsync("unknown://id=1");
        // A short wait gives any navigation started by the calls above time to show a screen
        // before the count is compared.
        await Task.Delay(200);
        Assert.Equal(shown, app.Screens.Shown.Count);

        // Malformed parameters are not swallowed: a link with no :// separator, a parameter
        // without =, and a repeated key each throw straight to the caller.
        Assert.Throws<ArgumentOutOfRangeException>(() => deeplinks.NavigateTo("notification?id=1"));
        Assert.Throws<IndexOutOfRangeException>(() => deeplinks.NavigateTo("notification://id=1&read"));
        Assert.Throws<ArgumentException>(() => deeplinks.NavigateTo("notification://id=1&id=2"));
    }

    [Fact]
    public async Task Every_registered_resource_class_switches_between_english_and_russian()
    {
        await using var app = await AppHarness.Start();
        var localization = Assert.IsType<LocalizationService>(Mvx.IoCProvider.Resolve<ILocalizationService>());
        // The count pins the set of resource classes the service switches, so adding or removing
        // one means updating this number.
        Assert.Equal(21, localization.Resources.Count);
        var russianCulture = new CultureInfo("ru-RU");

        // Read snapshots each resource class's static Culture property and all its public static
        // string properties, so the snapshots taken after each switch can be compared.
        Dictionary<Type, (object Culture, string[] Text)> Read() => localization.Resources.ToDictionary(type => type, type =>
            (type.GetProperty("Culture").GetValue(null), type.GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string)).Select(p => (string)p.GetValue(null)).ToArray()));

        localization.SetCurrentUICulture(new CultureInfo("en-US"));
        var english = Read();
        localization.SetCurrentUICulture(russianCulture);
        var russian = Read();
        // Switching back to English checks that the strings return to the first snapshot instead
        // of staying in Russian.
        localization.SetCurrentUICulture(new CultureInfo("en-US"));
        var back = Read();

        // Only classes that have a Russian .resources entry in the satellite assembly and at least
        // one string are expected to change text; the others may fall back to English.
        var russianTexts = typeof(Meldabex.Core.App).Assembly.GetSatelliteAssembly(new CultureInfo("ru")).GetManifestResourceNames();
        var translated = localization.Resources.Where(type => russianTexts.Contains(type.FullName + ".ru.resources") && english[type].Text.Any()).ToArray();
        Assert.Contains(typeof(NewsResources), translated);
        Assert.All(localization.Resources, type =>
        {
            Assert.Equal((new CultureInfo("en-US"), russianCulture), (english[type].Culture, russian[type].Culture));
            Assert.Equal(english[type].Text, back[type].Text);
        });
        Assert.All(translated, type => Assert.NotEqual(english[type].Text, russian[type].Text));
        // At least one news string must contain Cyrillic letters, which shows the Russian texts
        // are really Russian and not just different English ones.
        Assert.Contains(russian[typeof(NewsResources)].Text, s => s.Any(c => c >= 'А' && c <= 'я'));
    }

    [Fact]
    public async Task A_comment_is_not_sent_while_it_is_a_placeholder_or_the_list_is_loading()
    {
        await using var app = await AppHarness.Start();
        // Commenting needs a signed-in session, so the user signs in before the video page is
        // opened through its deeplink.
        await MenuRoute.SignIn();
        var video = await app.Opens<VideoNewsContentViewModel>(
            () => Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService>().NavigateTo("videoNews://id=201"));
        await AppHarness.Until(() => !video.Loading);

        // The placeholder of every resource class, whichever page it belongs to, must be refused
        // by the send command.
        foreach (var placeholder in new[] { NewsResources.YourComment, VideoNewsResources.YourComment, PhotoNewsResources.YourComment })
        {
            video.Comment = placeholder;
            video.SendCommentCommand.Execute(null);
        }
        video.Comment = "Brilliant finish";
        // Setting Loading by hand makes the command refuse the real comment once; only the call
        // made after Loading is cleared should store it.
        video.Loading = true;
        video.SendCommentCommand.Execute(null);
        video.Loading = false;
        video.SendCommentCommand.Execute(null);

        // Waiting for the box to be emptied gives the send time to reach the server before the
        // stored comments are read.
        await AppHarness.Until(() => video.Comment == "");
        var stored = await MenuRoute.Stored(app, "v2/comments/video/201");
        // Exactly one stored comment shows that neither a placeholder nor the attempt made while
        // loading was sent.
        Assert.Equal(new[] { "Brilliant finish" }, stored.Select(c => (string)c["text"]));
    }

    [Fact]
    public async Task After_the_start_every_api_and_core_service_interface_resolves()
    {
        await using var app = await AppHarness.Start();
        // Interfaces that view models implement are screen roles, not services, so they are left
        // out of the set to resolve.
        var roles = typeof(Meldabex.Core.App).Assembly.GetTypes()
            .Where(t => typeof(IMvxViewModel).IsAssignableFrom(t))
            .SelectMany(t => t.GetInterfaces()).ToHashSet();
        var services = new[] { typeof(Meldabex.API.App).Assembly, typeof(Meldabex.Core.App).Assembly }
            .SelectMany(a => a.GetTypes())
            .Where(t => t.IsInterface && t.IsPublic && !roles.Contains(t)
                        && (t.Namespace?.StartsWith("Meldabex.API.Services") == true || t.Namespace?.StartsWith("Meldabex.Core.Services") == true))
            .ToArray();
        // The lower bound catches a filter that matches almost nothing, which would let the empty
        // check below pass trivially.
        Assert.True(services.Length > 50, $"{services.Length} interfaces");

        // Resolve is generic, so it is called by reflection once per interface. A registration
        // that throws surfaces as TargetInvocationException and counts as missing, and so does a
        // null result; the failure lists the full names of every unresolved interface.
        var resolve = typeof(IMvxIoCProvider).GetMethod(nameof(IMvxIoCProvider.Resolve));
        var missing = services.Where(service =>
        {
            try
            {
                return resolve.MakeGenericMethod(service).Invoke(Mvx.IoCProvider, null) == null;
            }
            catch (TargetInvocationException)
            {
                return true;
            }
        }).Select(t => t.FullName);
        Assert.Empty(missing);
    }
}
