using Android.App;
using Android.Content;
using Android.Runtime;
using Meldabex.Core.ViewModels.Onboarding;
using Meldabex.Droid.Phone;
using Meldabex.Example;
using Meldabex.Server;
using MvvmCross;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;

// The host's part of a launch, and no more: start the backend stand-in, then do what Android does
// (create the application and call OnCreate, which runs the Setup and Core's App; start
// MainActivity from the launcher intent), then the app start, which the app's own presenter shows
// in MainActivity. What is printed is read from MainActivity's fragments.
// Usage: [data file] (default: stubs/Server/data.json).
var dataFile = args.Length > 0 ? args[0] : Path.Combine("stubs", "Server", "data.json");
await using var server = await BackendServer.StartAsync(dataFile);
Environment.SetEnvironmentVariable("MELDABEX_API_HOST", server.Url);
Console.WriteLine($"backend stand-in on {server.Url}, app data in {Environment.GetEnvironmentVariable("MELDABEX_APP_DATA") ?? "the user's local application data folder"}");

var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
application.OnCreate();
application.StartActivity(new Intent(application, typeof(MainActivity)));
var activity = (MainActivity)ActivityLauncher.Activities.Last();
var printer = new ScreenPrinter();
activity.SupportFragmentManager.RegisterFragmentLifecycleCallbacks(printer, false);
await Mvx.IoCProvider.Resolve<IMvxAppStart>().StartAsync();
await printer.Printed;

// On a first launch the onboarding shows; the user enters the app from its first slide, and
// later launches start on the main screen.
if ((activity.SupportFragmentManager.Fragments.LastOrDefault() as IMvxFragmentView)?.ViewModel is OnboardingViewModel onboarding)
{
    Console.WriteLine("> the user taps the first slide's button to enter the app");
    onboarding.Items[0].OpenMainCommand.Execute(null);
    for (var i = 0; i < 100 && activity.SupportFragmentManager.Fragments.LastOrDefault() is not Meldabex.Droid.Phone.Views.Main.MainFragment; i++)
        await Task.Delay(100);
    await printer.Printed;
}
