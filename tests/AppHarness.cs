using DeviceServices;
using Android.Runtime;
using Meldabex.API.Services.ApiCache;
using Meldabex.Core;
using Meldabex.Core.ViewModels;
using Meldabex.Droid.Phone;
using Meldabex.Server;
using MvvmCross;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using Newtonsoft.Json.Linq;

namespace Meldabex.Tests;

/// <summary>
/// Starts the program the way the example does: the backend stand-in on a free loopback port
/// with the test's data (tests/data.json unless given), a fresh app data folder, Android's part
/// (MainApplication and OnCreate, which run Setup and Core's App), a presenter of the test's, and
/// the app start.
/// </summary>
public sealed class AppHarness : IAsyncDisposable
{
    private AppHarness(BackendServer server, TestPresenter presenter)
    {
        Server = server;
        Presenter = presenter;
    }

    public BackendServer Server { get; }

    public TestPresenter Presenter { get; }

    public static JObject Data() => JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));

    public static async Task<AppHarness> Start(JObject data = null, bool onboardingDone = true)
    {
        Environment.SetEnvironmentVariable("MELDABEX_APP_DATA", Directory.CreateTempSubdirectory("meldabex").FullName);
        var server = await BackendServer.StartAsync(data ?? Data());
        Environment.SetEnvironmentVariable("MELDABEX_API_HOST", server.Url);
        new ApiCache().ClearCache();
        Acr.UserDialogs.UserDialogs.ConfirmAnswer = true;
        Acr.UserDialogs.UserDialogs.PromptAnswer = null;
        DeviceLog.Clear();
        AppSettings.HideOnboarding = onboardingDone;

        var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
        application.OnCreate();
        var presenter = new TestPresenter();
        Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(presenter);
        await Mvx.IoCProvider.Resolve<IMvxAppStart>().StartAsync();
        return new AppHarness(server, presenter);
    }

    /// <summary>The last view model of type T shown, once it has loaded.</summary>
    public async Task<T> Shown<T>() where T : class, IMvxViewModel
    {
        for (var i = 0; i < 100 && !Presenter.Shown.OfType<T>().Any(); i++)
            await Task.Delay(50);
        var viewModel = Presenter.Shown.OfType<T>().LastOrDefault()
                        ?? throw new Xunit.Sdk.XunitException($"{typeof(T).Name} was not shown; shown: "
                            + string.Join(", ", Presenter.Shown.Select(v => v.GetType().Name)));
        await TestPresenter.Loaded(viewModel);
        return viewModel;
    }

    /// <summary>Navigates as the app does (through IoC and the presenter) and returns the loaded view model.</summary>
    public async Task<T> Navigate<T>(IMvxBundle bundle = null) where T : class, IMvxViewModel
    {
        await Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<T>(bundle);
        return await Shown<T>();
    }

    /// <summary>What the app asked of the device, of one kind (alert, browser, share, ...).</summary>
    public static string[] Logged(string kind) => DeviceLog.Entries.Where(e => e.Kind == kind).Select(e => e.Text).ToArray();

    /// <summary>Waits until the condition holds (at most five seconds).</summary>
    public static async Task Until(Func<bool> condition)
    {
        for (var i = 0; i < 100 && !condition(); i++)
            await Task.Delay(50);
    }

    public async ValueTask DisposeAsync() => await Server.DisposeAsync();
}

/// <summary>
/// The test's screen: records each view model shown, closed or hinted, and tells it that it
/// appears, as a view would.
/// </summary>
public sealed class TestPresenter : IMvxViewPresenter
{
    public List<IMvxViewModel> Shown { get; } = new();

    public List<IMvxViewModel> Closed { get; } = new();

    public List<MvxPresentationHint> Hints { get; } = new();

    public Task<bool> Show(MvxViewModelRequest request)
    {
        var viewModel = ((MvxViewModelInstanceRequest)request).ViewModelInstance;
        lock (Shown)
            Shown.Add(viewModel);
        if (viewModel is BasePageViewModel page)
        {
            page.ViewCreated();
            page.ViewAppearing();
            page.ViewAppeared();
        }
        else
        {
            viewModel.ViewAppearing();
            viewModel.ViewAppeared();
        }
        return Task.FromResult(true);
    }

    public Task<bool> Close(IMvxViewModel viewModel)
    {
        Closed.Add(viewModel);
        return Task.FromResult(true);
    }

    public Task<bool> ChangePresentation(MvxPresentationHint hint)
    {
        Hints.Add(hint);
        return Task.FromResult(true);
    }

    /// <summary>Waits (at most ten seconds) until the view model has initialised and stopped loading.</summary>
    public static async Task Loaded(IMvxViewModel viewModel)
    {
        var task = viewModel.InitializeTask?.Task;
        if (task != null)
            await Task.WhenAny(task, Task.Delay(10000));
        // Loads that Start or ViewAppeared run on the thread pool get a moment to begin.
        await Task.Delay(200);
        for (var i = 0; i < 200 && viewModel is BasePageViewModel { Loading: true }; i++)
            await Task.Delay(50);
    }
}
