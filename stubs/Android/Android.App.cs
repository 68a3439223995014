// Stand-in for Android.App of Xamarin.Android (not served here): written from this app's callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using DeviceServices;
using MvvmCross.Base;

namespace Android.App
{
    /// <summary>
    /// The running app. Creating it makes it Application.Context and reads its manifest (the
    /// embedded Properties/AndroidManifest.xml of the assembly that declares the subclass).
    /// </summary>
    public partial class Application : ContextWrapper
    {
        private static Application _current;
        private readonly List<IActivityLifecycleCallbacks> _callbacks = new List<IActivityLifecycleCallbacks>();
        private readonly Dictionary<string, object> _services = new Dictionary<string, object>();

        public Application()
        {
            Attach();
        }

        public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Attach();
        }

        private void Attach()
        {
            _current = this;
            Manifest = AndroidManifest.Read(GetType().Assembly);
            ResourceValues = new ResourceValues(GetType().Assembly);
            PackageManagerOfApp = new PackageManager(Manifest);
            _services[NotificationService] = new NotificationManager();
        }

        /// <summary>The running application; null before one is created.</summary>
        public static Context Context => _current;

        /// <summary>The main thread's context: a post runs after the work running on the main thread (MvxMainThread), a send waits for it.</summary>
        public static SynchronizationContext SynchronizationContext => MvxMainThread.Context;

        public AndroidManifest Manifest { get; private set; }

        internal ResourceValues ResourceValues { get; private set; }

        internal PackageManager PackageManagerOfApp { get; private set; }

        internal Resources ResourcesOfApp { get; } = new Resources();

        internal AssetManager AssetsOfApp { get; } = new AssetManager();

        protected override Application App => this;

        internal object SystemService(string name) => _services.TryGetValue(name, out var service) ? service : null;

        public virtual void OnCreate()
        {
        }

        public virtual void OnTerminate()
        {
        }

        public virtual void OnLowMemory()
        {
        }

        public virtual void OnTrimMemory(TrimMemory level)
        {
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (_callbacks)
                _callbacks.Add(callback);
        }

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (_callbacks)
                _callbacks.Remove(callback);
        }

        internal void Dispatch(Action<IActivityLifecycleCallbacks> call)
        {
            IActivityLifecycleCallbacks[] callbacks;
            lock (_callbacks)
                callbacks = _callbacks.ToArray();
            foreach (var callback in callbacks)
                call(callback);
        }

        public partial interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }

    }

    /// <summary>The package, version and components the app's AndroidManifest.xml declares.</summary>
    public partial class AndroidManifest
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        public string Package { get; private set; }

        public string VersionName { get; private set; }

        public int VersionCode { get; private set; }

        /// <summary>Reads the first embedded resource named *AndroidManifest.xml; an empty manifest when there is none.</summary>
        public static AndroidManifest Read(Assembly assembly)
        {
            var manifest = new AndroidManifest();
            var name = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("AndroidManifest.xml", StringComparison.OrdinalIgnoreCase));
            if (name == null)
                return manifest;

            using (var stream = assembly.GetManifestResourceStream(name))
            {
                var root = XDocument.Load(stream).Root;
                manifest.Package = (string)root.Attribute("package");
                manifest.VersionName = (string)root.Attribute(AndroidNs + "versionName");
                int.TryParse((string)root.Attribute(AndroidNs + "versionCode"), out var code);
                manifest.VersionCode = code;
            }
            return manifest;
        }
    }

    /// <summary>
    /// Values of the app's resources (Resources/values/*.xml embedded in the app assembly), found
    /// through the ids of its Resource class (e.g. Resource.Boolean.isTablet names bool "isTablet").
    /// </summary>
    internal partial class ResourceValues
    {
        private readonly Assembly _assembly;

        public ResourceValues(Assembly assembly)
        {
            _assembly = assembly;
        }

        public bool GetBoolean(int id)
        {
            var name = NameOf("Boolean", id);
            // Takes the first bool with that name from any embedded file whose name contains
            // values, in resource order, qualified folders included. Android instead picks the
            // value that fits the device's configuration.
            var value = Values("bool").FirstOrDefault(e => (string)e.Attribute("name") == name);
            if (value == null)
                throw new Resources.NotFoundException($"bool resource 0x{id:x8}");
            return bool.Parse(value.Value.Trim());
        }

        private string NameOf(string type, int id)
        {
            var resourceType = _assembly.GetTypes().FirstOrDefault(t => t.Name == type && t.DeclaringType?.Name == "Resource");
            return resourceType?.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.IsLiteral && f.FieldType == typeof(int) && (int)f.GetRawConstantValue() == id)?.Name;
        }

        private IEnumerable<XElement> Values(string element)
        {
            foreach (var name in _assembly.GetManifestResourceNames().Where(n => n.Contains("values") && n.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)))
            {
                using (var stream = _assembly.GetManifestResourceStream(name))
                {
                    foreach (var e in XDocument.Load(stream).Root.Elements(element))
                        yield return e;
                }
            }
        }
    }

    /// <summary>
    /// What the system does with StartActivity, on the main thread: an intent naming one of the
    /// app's activities creates it and runs it to resumed (pausing and stopping the one below;
    /// with SingleTop and the same class on top, that one is paused, gets OnNewIntent and is
    /// resumed instead); any other intent (a page, the store) leaves the app and is recorded in
    /// DeviceLog.
    /// </summary>
    public static partial class ActivityLauncher
    {
        private static readonly List<Activity> _stack = new List<Activity>();

        /// <summary>The app's activities that are not finished, bottom first.</summary>
        public static IReadOnlyList<Activity> Activities
        {
            get
            {
                lock (_stack)
                    return _stack.ToArray();
            }
        }

        public static void Start(Context from, Intent intent, int? requestCode) => MvxMainThread.Run(() => Launch(from, intent, requestCode));

        private static void Launch(Context from, Intent intent, int? requestCode)
        {
            if (intent.Component == null || !typeof(Activity).IsAssignableFrom(intent.Component))
            {
                var target = intent.Data?.ToString() ?? intent.Action;
                var isPage = intent.Data?.Scheme == "http" || intent.Data?.Scheme == "https";
                DeviceLog.Record(isPage ? "browser" : "activity", target + (intent.Package != null ? " (" + intent.Package + ")" : string.Empty));
                if (requestCode != null && intent.Answer != null && from is Activity caller)
                    AnswerLater(caller, requestCode.Value, intent.Answer);
                return;
            }

            var top = Activities.LastOrDefault();
            // Only the SingleTop intent flag is checked here. A LaunchMode of SingleTop set on
            // ActivityAttribute is ignored, whereas Android treats a singleTop launch mode the
            // same as the flag.
            if (top != null && top.GetType() == intent.Component && intent.Flags.HasFlag(ActivityFlags.SingleTop))
            {
                var resumed = top.Resumed;
                if (resumed)
                    top.PerformPause();
                top.PerformNewIntent(intent);
                if (resumed)
                    top.PerformResume();
                return;
            }

            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            top?.PerformPause();
            lock (_stack)
                _stack.Add(activity);
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformResume();
            top?.PerformStop();
        }

        /// <summary>
        /// The other app's screen covers the caller (paused); once it is done (after the work
        /// running on the main thread), the caller gets its answer in OnActivityResult and resumes.
        /// </summary>
        private static void AnswerLater(Activity caller, int requestCode, Func<(Result Code, Intent Data)> answer)
        {
            var resumed = caller.Resumed;
            if (resumed)
                caller.PerformPause();
            MvxMainThread.Post(() =>
            {
                var (code, data) = answer();
                caller.PerformActivityResult(requestCode, code, data);
                if (resumed)
                    caller.PerformResume();
            });
        }

        internal static void Finish(Activity activity) => MvxMainThread.Run(() => Close(activity));

        private static void Close(Activity activity)
        {
            lock (_stack)
            {
                if (!_stack.Remove(activity))
                    return;
            }
            // The finished activity is paused, stopped and destroyed before the one below starts
            // and resumes; Android resumes the one below first and stops and destroys the finished
            // one afterwards. The finished activity is also paused and stopped even when it is
            // already stopped, as a lower one finished by FinishAffinity is. The one below is
            // always started and resumed, even when it is about to be finished as well.
            activity.PerformPause();
            activity.PerformStop();
            activity.PerformDestroy();
            var below = Activities.LastOrDefault();
            if (below != null)
            {
                below.PerformStart();
                below.PerformResume();
            }
        }
    }

    public partial class Activity : ContextThemeWrapper
    {
        private View _content;

        public Activity()
        {
        }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Intent Intent { get; set; }

        public bool IsFinishing { get; private set; }

        public Window Window { get; } = new Window();

        public Application Application => Application.Context as Application;

        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        public virtual void SetContentView(View view)
        {
            _content = view;
            Window.DecorView.RemoveAllViews();
            Window.DecorView.AddView(view);
        }

        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));

        public View FindViewById(int id) => _content?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => _content?.FindViewById<T>(id);

        public void StartActivityForResult(Intent intent, int requestCode) => ActivityLauncher.Start(this, intent, requestCode);

        public void Finish()
        {
            IsFinishing = true;
            ActivityLauncher.Finish(this);
        }

        /// <summary>Finishes this activity and every one below it in the task.</summary>
        public void FinishAffinity()
        {
            foreach (var activity in ActivityLauncher.Activities.Reverse())
                activity.Finish();
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        internal void PerformCreate(Bundle state)
        {
            OnCreate(state);
            // Lifecycle callbacks here run after the whole OnCreate override, so after any code
            // the subclass runs after its base call. On Android they run inside Activity.onCreate
            // itself, during that base call; the same holds for start, resume, pause, stop and
            // destroy.
            Application?.Dispatch(c => c.OnActivityCreated(this, state));
        }

        internal void PerformStart()
        {
            OnStart();
            Application?.Dispatch(c => c.OnActivityStarted(this));
        }

        /// <summary>Between resume and pause.</summary>
        internal bool Resumed { get; private set; }

        internal void PerformResume()
        {
            OnResume();
            Resumed = true;
            Application?.Dispatch(c => c.OnActivityResumed(this));
            DispatchResume();
        }

        internal void PerformPause()
        {
            DispatchPause();
            Resumed = false;
            OnPause();
            Application?.Dispatch(c => c.OnActivityPaused(this));
        }

        /// <summary>After the activity's resume its fragments resume (FragmentActivity).</summary>
        internal virtual void DispatchResume()
        {
        }

        /// <summary>Before the activity's pause its fragments pause (FragmentActivity).</summary>
        internal virtual void DispatchPause()
        {
        }

        internal void PerformStop()
        {
            OnStop();
            Application?.Dispatch(c => c.OnActivityStopped(this));
        }

        internal void PerformDestroy()
        {
            OnDestroy();
            Application?.Dispatch(c => c.OnActivityDestroyed(this));
        }

        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }

    /// <summary>A window of a dialog; Show records it in DeviceLog (no screen here) and adds it to the windows showing.</summary>
    public partial class Dialog : Java.Lang.Object, IDialogInterface
    {
        private static readonly List<Dialog> _showing = new List<Dialog>();
        private bool _created;
        private View _content;
        private readonly EventHandler _cancelHandler;
        private readonly IDialogInterfaceOnCancelListener _cancelListener;

        public Dialog(Context context) : this(context, 0)
        {
        }

        public Dialog(Context context, int themeResId)
        {
            Context = context;
            ThemeResId = themeResId;
        }

        protected Dialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected Dialog(Context context, bool cancelable, EventHandler cancelHandler) : this(context, 0)
        {
            Cancelable = cancelable;
            _cancelHandler = cancelHandler;
        }

        protected Dialog(Context context, bool cancelable, IDialogInterfaceOnCancelListener cancelListener) : this(context, 0)
        {
            Cancelable = cancelable;
            _cancelListener = cancelListener;
        }

        public Context Context { get; }

        public int ThemeResId { get; }

        public bool Cancelable { get; } = true;

        public bool IsShowing { get; private set; }

        /// <summary>The dialogs on the screen, the last shown last.</summary>
        public static IReadOnlyList<Dialog> Showing
        {
            get
            {
                lock (_showing)
                    return _showing.ToArray();
            }
        }

        public Window Window { get; } = new Window();

        public void SetContentView(int layoutResID) => SetContentView(new LayoutInflater(Context).Inflate(layoutResID, null));

        public void SetContentView(View view)
        {
            _content = view;
            Window.DecorView.RemoveAllViews();
            Window.DecorView.AddView(view);
        }

        public View FindViewById(int id) => _content?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => _content?.FindViewById<T>(id);

        /// <summary>Shows the dialog; one already showing stays as it is (as Android's show()).</summary>
        public void Show()
        {
            if (IsShowing)
                return;
            if (!_created)
            {
                _created = true;
                OnCreate(null);
            }
            IsShowing = true;
            lock (_showing)
                _showing.Add(this);
            DeviceLog.Record("dialog", GetType().Name + " shown");
            OnWindowFocusChanged(true);
        }

        public void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            lock (_showing)
                _showing.Remove(this);
            DeviceLog.Record("dialog", GetType().Name + " dismissed");
            OnWindowFocusChanged(false);
            OnDismissed();
        }

        public void Cancel()
        {
            // The cancel handler and listener run synchronously before Dismiss, and on every call,
            // even when the dialog is not showing. Android posts the cancel message to run later,
            // after the dismissal, and sends it only once.
            _cancelHandler?.Invoke(this, EventArgs.Empty);
            _cancelListener?.OnCancel(this);
            Dismiss();
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void OnWindowFocusChanged(bool hasFocus)
        {
        }
    }

    public partial class Service : ContextWrapper
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public partial class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public partial class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool MainLauncher { get; set; }

        public string Theme { get; set; }

        public bool Exported { get; set; }

        public Android.Content.PM.LaunchMode LaunchMode { get; set; }

        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public partial class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public partial class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }

        public string[] Categories { get; set; }

        public string DataScheme { get; set; }

        public string DataHost { get; set; }
    }

    [Flags]
    public enum NotificationFlags
    {
        AutoCancel = 16
    }

    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
        Vibrate = 2,
        Lights = 4,
        All = -1
    }

    public enum NotificationPriority
    {
        Min = -2,
        Low = -1,
        Default = 0,
        High = 1,
        Max = 2
    }

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 134217728,
        Immutable = 67108864
    }

    /// <summary>What a notification shows and starts on a tap.</summary>
    public partial class Notification : Java.Lang.Object
    {
        public NotificationFlags Flags { get; set; }

        public string ChannelId { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public PendingIntent ContentIntent { get; set; }
    }

    public partial class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; }
    }

    /// <summary>Keeps the channels and the shown notifications (by id); each shown one is recorded in DeviceLog.</summary>
    public partial class NotificationManager : Java.Lang.Object
    {
        private readonly Dictionary<string, NotificationChannel> _channels = new Dictionary<string, NotificationChannel>();
        private readonly Dictionary<int, Notification> _shown = new Dictionary<int, Notification>();

        /// <summary>The user's switch for the app's notifications.</summary>
        public bool AreNotificationsEnabled { get; set; } = true;

        public IReadOnlyDictionary<int, Notification> Shown
        {
            get
            {
                lock (_shown)
                    return new Dictionary<int, Notification>(_shown);
            }
        }

        /// <summary>An existing channel keeps its importance, as on Android.</summary>
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (_channels)
            {
                // A repeated id keeps the first channel whole, its name included. Android updates
                // the name of an existing channel.
                if (!_channels.ContainsKey(channel.Id))
                    _channels[channel.Id] = channel;
            }
        }

        public void Notify(int id, Notification notification)
        {
            // Every notification is stored and recorded, even when AreNotificationsEnabled is
            // false or its ChannelId names no created channel. Android shows no notification in
            // either case.
            lock (_shown)
                _shown[id] = notification;
            DeviceLog.Record("notification", $"{notification.Title}: {notification.Text}");
        }
    }

    /// <summary>An intent to start later (a notification tap): Send starts it.</summary>
    public partial class PendingIntent : Java.Lang.Object
    {
        private PendingIntent(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            Context = context;
            RequestCode = requestCode;
            Intent = intent;
            Flags = flags;
        }

        public Context Context { get; }

        public int RequestCode { get; }

        public Intent Intent { get; }

        public PendingIntentFlags Flags { get; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
            => new PendingIntent(context, requestCode, intent, flags);

        public void Send() => Context.StartActivity(Intent);
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Portrait = 1
    }
}
