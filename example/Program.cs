using Android.Runtime;
using Meldabex.Core.ViewModels.Onboarding;
using Meldabex.Droid.Phone;
using Meldabex.Example;
using Meldabex.Server;
using MvvmCross;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

// The host's part of a launch, and no more: start the backend stand-in, then do what Android does
// (create the application and call OnCreate, which runs the Setup and Core's App), then the app
// start, shown by a presenter that prints each screen. Usage: [data file] (default: stubs/Server/data.json).
var dataFile = args.Length > 0 ? args[0] : Path.Combine("stubs", "Server", "data.json");
await using var server = await BackendServer.StartAsync(dataFile);
Environment.SetEnvironmentVariable("MELDABEX_API_HOST", server.Url);
Console.WriteLine($"backend stand-in on {server.Url}, app data in {Environment.GetEnvironmentVariable("MELDABEX_APP_DATA") ?? "the user's local application data folder"}");

var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
application.OnCreate();

var presenter = new PrintingPresenter();
Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(presenter);
await Mvx.IoCProvider.Resolve<IMvxAppStart>().StartAsync();

// On a first launch the onboarding shows; the user enters the app from its first slide, and
// later launches start on the main screen.
if (presenter.Shown.LastOrDefault() is OnboardingViewModel onboarding)
{
    Console.WriteLine("> the user taps the first slide's button to enter the app");
    onboarding.Items[0].OpenMainCommand.Execute(null);
    for (var i = 0; i < 100 && presenter.Shown.Last() == onboarding; i++)
        await Task.Delay(100);
    await PrintingPresenter.Loaded(presenter.Shown.Last());
}
