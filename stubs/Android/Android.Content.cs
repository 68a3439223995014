// Stand-in for Android.Content, Android.Content.PM, Android.Content.Res and Android.Net of Xamarin.Android (not served here): written from this app's callers.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    /// <summary>
    /// Access to the app's environment. Everything a context knows comes from the running
    /// application (Android.App.Application.Context): package, resources, system services.
    /// </summary>
    public abstract partial class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";

        protected Context()
        {
        }

        protected Context(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
        {
        }

        protected virtual Application App => Application.Context as Application;

        public virtual string PackageName => App?.Manifest.Package;

        public virtual PackageManager PackageManager => App?.PackageManagerOfApp;

        public virtual Context ApplicationContext => Application.Context;

        public virtual Resources Resources => App?.ResourcesOfApp;

        public virtual AssetManager Assets => App?.AssetsOfApp;

        /// <summary>The system's service of that name (Context.NotificationService, ...), or null.</summary>
        public virtual object GetSystemService(string name) => App?.SystemService(name);

        /// <summary>What the system does with the intent: see ActivityLauncher.</summary>
        public virtual void StartActivity(Intent intent) => ActivityLauncher.Start(this, intent, null);
    }

    /// <summary>What StartActivity throws on a device when no app handles the intent.</summary>
    public class ActivityNotFoundException : Java.Lang.Throwable
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public partial class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        public ContextWrapper(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        ClearTop = 0x04000000
    }

    public enum TrimMemory
    {
        Complete = 80,
        Moderate = 60,
        Background = 40,
        UiHidden = 20,
        RunningCritical = 15,
        RunningLow = 10,
        RunningModerate = 5
    }

    /// <summary>What to start: an action with data (a page, the store), or a component (an activity class), with extras.</summary>
    public partial class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        private readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public string Action { get; private set; }

        public Android.Net.Uri Data { get; private set; }

        /// <summary>The activity class the intent names, when it names one.</summary>
        public Type Component { get; private set; }

        public string Package { get; private set; }

        public ActivityFlags Flags { get; private set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            _extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            _extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, Android.OS.IParcelable value)
        {
            _extras[name] = value;
            return this;
        }

        public bool HasExtra(string name) => _extras.ContainsKey(name);

        public Java.Lang.Object GetParcelableExtra(string name) => _extras.TryGetValue(name, out var value) ? value as Java.Lang.Object : null;

        /// <summary>
        /// For an intent naming another app's screen that answers when started for a result
        /// (Google's sign-in): what it answers once the user is done there.
        /// </summary>
        internal Func<(Android.App.Result Code, Intent Data)> Answer { get; set; }

        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var value) ? value as string : null;

        public bool GetBooleanExtra(string name, bool defaultValue) => _extras.TryGetValue(name, out var value) && value is bool b ? b : defaultValue;

        public override string ToString()
        {
            var target = Component?.Name ?? Data?.ToString() ?? Action;
            return _extras.Count == 0 ? target : target + " {" + string.Join(", ", _extras) + "}";
        }
    }

    public partial interface IDialogInterfaceOnCancelListener : Android.Runtime.IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    public partial interface IDialogInterface
    {
        void Dismiss();
    }
}

namespace Android.Content.PM
{
    public partial class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }

        public int VersionCode { get; set; }
    }

    /// <summary>Knows one package: the app's own, as its manifest describes it.</summary>
    public partial class PackageManager : Java.Lang.Object
    {
        private readonly AndroidManifest _manifest;

        public PackageManager(AndroidManifest manifest)
        {
            _manifest = manifest;
        }

        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            if (packageName != _manifest.Package)
                throw new NameNotFoundException(packageName);
            return new PackageInfo { PackageName = _manifest.Package, VersionName = _manifest.VersionName, VersionCode = _manifest.VersionCode };
        }

        public partial class NameNotFoundException : Java.Lang.Throwable
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}

namespace Android.Content.Res
{
    public partial class Resources : Java.Lang.Object
    {
        public partial class NotFoundException : Java.Lang.Throwable
        {
            public NotFoundException(string name) : base(name)
            {
            }
        }

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        /// <summary>Values from the app's Resources/values XML (bool resources), read through the Resource ids.</summary>
        public bool GetBoolean(int id) => Application.Context is Application app && app.ResourceValues.GetBoolean(id);
    }

    /// <summary>The app's assets: files under its Assets folder, when it ships them next to the program.</summary>
    public partial class AssetManager : Java.Lang.Object
    {
        public string Root { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets");
    }
}

namespace Android.Net
{
    public partial class Uri : Java.Lang.Object
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public string Scheme => _text.Contains(':') ? _text.Substring(0, _text.IndexOf(':')) : null;

        public string Host => System.Uri.TryCreate(_text, UriKind.Absolute, out var uri) ? uri.Host : null;

        /// <summary>The first value of the query parameter, decoded; null when the query has none.</summary>
        public string GetQueryParameter(string key)
            => System.Uri.TryCreate(_text, UriKind.Absolute, out var uri) ? System.Web.HttpUtility.ParseQueryString(uri.Query).GetValues(key)?[0] : null;

        public override string ToString() => _text;
    }
}
