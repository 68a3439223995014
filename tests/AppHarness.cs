using Android.Content;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AndroidX.Fragment.App;
using DeviceServices;
using Meldabex.API.Services.ApiCache;
using Meldabex.Core;
using Meldabex.Core.ViewModels;
using Meldabex.Core.ViewModels.TabBar;
using Meldabex.Droid.Phone;
using Meldabex.Server;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using Newtonsoft.Json.Linq;

namespace Meldabex.Tests;

/// <summary>
/// Starts the program the way the example does: the backend stand-in on a free loopback port
/// with the test's data (tests/data.json unless given), a fresh app data folder, Android's part
/// (MainApplication and OnCreate, which run Setup and Core's App; MainActivity from the launcher
/// intent), and the app start, shown by the app's own presenter in MainActivity. The screens are
/// read from MainActivity's fragments. Disposing it fails the test when the presenter logged a
/// failed commit, a fragment was shown without a view, or an exception went unhandled.
/// </summary>
public sealed class AppHarness : IAsyncDisposable
{
    private static readonly List<string> Unobserved = new();

    static AppHarness()
    {
        TaskScheduler.UnobservedTaskException += (sender, e) =>
        {
            lock (Unobserved)
                Unobserved.Add(e.Exception.ToString());
        };
    }

    private AppHarness(BackendServer server, MainActivity activity, Screens screens)
    {
        Server = server;
        Activity = activity;
        Screens = screens;
    }

    public BackendServer Server { get; }

    public MainActivity Activity { get; }

    /// <summary>The view models of the fragments shown in MainActivity and of those removed.</summary>
    public Screens Screens { get; }

    /// <summary>The view model of the screen on top: the last fragment in MainActivity's content frame.</summary>
    public IMvxViewModel Top => (Activity.SupportFragmentManager.Fragments.LastOrDefault() as IMvxFragmentView)?.ViewModel;

    /// <summary>The bottom tab bar: MainActivity's own view model.</summary>
    public TabBarViewModel TabBar => Activity.ViewModel;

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
        MvxErrors.Clear();
        GC.Collect();
        GC.WaitForPendingFinalizers();
        lock (Unobserved)
            Unobserved.Clear();
        AppSettings.HideOnboarding = onboardingDone;

        var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
        application.OnCreate();
        application.StartActivity(new Intent(application, typeof(MainActivity)));
        var activity = (MainActivity)Android.App.ActivityLauncher.Activities.Last();
        var screens = new Screens(activity);
        activity.SupportFragmentManager.RegisterFragmentLifecycleCallbacks(screens, true);
        await Mvx.IoCProvider.Resolve<IMvxAppStart>().StartAsync();
        return new AppHarness(server, activity, screens);
    }

    /// <summary>The last view model of type T shown, once it has loaded.</summary>
    public async Task<T> Shown<T>() where T : class, IMvxViewModel
    {
        await Until(() => Screens.Shown.OfType<T>().Any());
        var viewModel = Screens.Shown.OfType<T>().LastOrDefault()
                        ?? throw new Xunit.Sdk.XunitException($"{typeof(T).Name} was not shown; shown: "
                            + string.Join(", ", Screens.Shown.Select(v => v.GetType().Name)));
        await Loaded(viewModel);
        return viewModel;
    }

    /// <summary>The fragment of MainActivity that shows the view model.</summary>
    public Fragment ScreenOf(IMvxViewModel viewModel) =>
        Activity.SupportFragmentManager.Fragments.Last(f => (f as IMvxFragmentView)?.ViewModel == viewModel);

    /// <summary>How many screens of type T have been shown.</summary>
    public int Count<T>() => Screens.Shown.OfType<T>().Count();

    /// <summary>Runs the tap and returns the next screen of type T it shows, once loaded.</summary>
    public async Task<T> Opens<T>(Action tap) where T : class, IMvxViewModel
    {
        var before = Count<T>();
        tap();
        await Until(() => Count<T>() > before);
        Xunit.Assert.True(Count<T>() > before, $"{typeof(T).Name} was not shown");
        return await Shown<T>();
    }

    /// <summary>Goes back from the screen (its back arrow) as a user would, and waits until its fragment is removed.</summary>
    public async Task Back(BasePageViewModel screen)
    {
        screen.CloseCommand.Execute(null);
        await Until(() => Screens.Closed.Contains(screen));
        Xunit.Assert.Contains(screen, Screens.Closed);
    }

    /// <summary>A tap on the view, on the main thread.</summary>
    public static void Tap(View view) => MvxMainThread.Run(() => { view.PerformClick(); });

    /// <summary>Types the text into the field (it replaces what the field held), on the main thread.</summary>
    public static void Type(Android.Widget.EditText field, string text) => MvxMainThread.Run(() => { field.Text = text; });

    /// <summary>A touch (down, then up) on a view that handles touches rather than clicks, on the main thread.</summary>
    public static void Touch(View view) => MvxMainThread.Run(() =>
    {
        view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 0, 0));
        view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 0, 0));
    });

    /// <summary>The row of a list at the position, as the list shows it: its holder made, bound to its item and attached (on the main thread).</summary>
    public static View Row(RecyclerView list, int position) => Holder(list, position).ItemView;

    /// <summary>The row of a list that shows the item, once the list shows it (a change reaches the screen on the main thread).</summary>
    public static View RowOf(RecyclerView list, object item) => RowOf(list, shown => shown == item);

    public static View RowOf(RecyclerView list, Func<object, bool> item)
    {
        for (var i = 0; i < 100; i++, Thread.Sleep(50))
        {
            var row = Enumerable.Range(0, list.GetAdapter().ItemCount).Select(p => Holder(list, p))
                .FirstOrDefault(h => item((h as IMvxRecyclerViewHolder)?.DataContext));
            if (row != null)
                return row.ItemView;
        }
        throw new Xunit.Sdk.XunitException($"No row of the list shows {item}");
    }

    private static RecyclerView.ViewHolder Holder(RecyclerView list, int position) => MvxMainThread.Run(() =>
    {
        var adapter = list.GetAdapter();
        var holder = adapter.CreateViewHolder(list, adapter.GetItemViewType(position));
        adapter.BindViewHolder(holder, position);
        adapter.OnViewAttachedToWindow(holder);
        return holder;
    });

    public static void TapRow(RecyclerView list, int position) => Tap(Row(list, position));

    public static void TapItem(RecyclerView list, object item) => Tap(RowOf(list, item));

    /// <summary>The view and every view inside it.</summary>
    public static IEnumerable<View> Views(View root)
    {
        yield return root;
        if (root is ViewGroup group)
            for (var i = 0; i < group.ChildCount; i++)
                foreach (var view in Views(group.GetChildAt(i)))
                    yield return view;
    }

    /// <summary>The text view (or button) in the view that shows the text.</summary>
    public static Android.Widget.TextView Labelled(View root, string text) => Views(root).OfType<Android.Widget.TextView>().Single(t => t.Text == text);

    /// <summary>The list in the view that shows the items.</summary>
    public static MvxRecyclerView List(View root, System.Collections.IEnumerable items) =>
        Views(root).OfType<MvxRecyclerView>().Single(l => ReferenceEquals(l.ItemsSource, items));

    /// <summary>What the app asked of the device, of one kind (alert, browser, share, ...).</summary>
    public static string[] Logged(string kind) => DeviceLog.Entries.Where(e => e.Kind == kind).Select(e => e.Text).ToArray();

    /// <summary>Waits until the condition holds (at most five seconds).</summary>
    public static async Task Until(Func<bool> condition)
    {
        for (var i = 0; i < 100 && !condition(); i++)
            await Task.Delay(50);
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

    public async ValueTask DisposeAsync()
    {
        await Task.Delay(100);
        GC.Collect();
        GC.WaitForPendingFinalizers();
        var failures = Screens.Failures
            .Concat(DeviceLog.Entries.Where(e => e.Kind == "crash" || e.Text.Contains("CustomAndroidFragmentPresentor")).Select(e => e.ToString()))
            .Concat(MvxErrors.Entries);
        lock (Unobserved)
            failures = failures.Concat(Unobserved).ToList();
        MvxMainThread.Run(() => Activity.FinishAffinity());
        await Server.DisposeAsync();
        if (failures.Any())
            throw new Xunit.Sdk.XunitException("The app failed while the test ran:\n" + string.Join("\n", failures));
    }
}

/// <summary>
/// Follows MainActivity's fragments (and their child fragments): the view model of each fragment
/// shown, in order, and of each fragment removed. A fragment shown without a view is a failure.
/// </summary>
public sealed class Screens : FragmentManager.FragmentLifecycleCallbacks
{
    private readonly List<IMvxViewModel> _shown = new();
    private readonly List<IMvxViewModel> _closed = new();
    private readonly List<string> _failures = new();
    private readonly HashSet<Fragment> _seen = new();

    public Screens(MainActivity activity)
    {
        _shown.Add(activity.ViewModel);
    }

    public IReadOnlyList<IMvxViewModel> Shown
    {
        get
        {
            lock (_shown)
                return _shown.ToArray();
        }
    }

    public IReadOnlyList<IMvxViewModel> Closed
    {
        get
        {
            lock (_shown)
                return _closed.ToArray();
        }
    }

    public IReadOnlyList<string> Failures
    {
        get
        {
            lock (_shown)
                return _failures.ToArray();
        }
    }

    public override void OnFragmentResumed(FragmentManager fm, Fragment f)
    {
        lock (_shown)
        {
            if (!_seen.Add(f))
                return;
            if (f.View == null)
                _failures.Add($"{f.GetType().Name} was shown without a view");
            if (f is IMvxFragmentView { ViewModel: not null } view)
                _shown.Add(view.ViewModel);
        }
    }

    public override void OnFragmentDestroyed(FragmentManager fm, Fragment f)
    {
        lock (_shown)
        {
            if (f is IMvxFragmentView { ViewModel: not null } view)
                _closed.Add(view.ViewModel);
        }
    }
}
