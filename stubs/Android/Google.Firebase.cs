// Stand-in for Google Play services (Android.Gms.Analytics, .Auth.Api and .Auth.Api.SignIn, .Common.Apis, .TagManager) and Firebase (Firebase.Analytics, Firebase.Messaging) of Xamarin.Android (not served here): written from this app's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using DeviceServices;

namespace Android.Gms.Analytics
{
    public partial class GoogleAnalytics : Java.Lang.Object
    {
        private static GoogleAnalytics _instance;

        public static GoogleAnalytics GetInstance(Context context) => _instance ??= new GoogleAnalytics();

        public int LocalDispatchPeriod { get; private set; }

        public void SetLocalDispatchPeriod(int dispatchPeriodInSeconds) => LocalDispatchPeriod = dispatchPeriodInSeconds;

        public Tracker NewTracker(string trackingId) => new Tracker(trackingId);
    }

    /// <summary>Nothing is sent anywhere: each hit is recorded in DeviceLog.</summary>
    public partial class Tracker : Java.Lang.Object
    {
        public Tracker(string trackingId)
        {
            TrackingId = trackingId;
        }

        public string TrackingId { get; }

        public string ScreenName { get; private set; }

        public bool ExceptionReporting { get; private set; }

        public bool AdvertisingIdCollection { get; private set; }

        public bool AutoActivityTracking { get; private set; }

        public void EnableExceptionReporting(bool enable) => ExceptionReporting = enable;

        public void EnableAdvertisingIdCollection(bool enable) => AdvertisingIdCollection = enable;

        public void EnableAutoActivityTracking(bool enable) => AutoActivityTracking = enable;

        public void SetScreenName(string screenName) => ScreenName = screenName;

        public void Send(IDictionary<string, string> hit)
        {
            var text = string.Join(", ", hit.Select(p => p.Key + "=" + p.Value));
            DeviceLog.Record("analytics", $"ga {{screen={ScreenName}, {text}}}");
        }
    }

    public static partial class HitBuilders
    {
        public partial class ScreenViewBuilder : Java.Lang.Object
        {
            public IDictionary<string, string> Build() => new Dictionary<string, string> { { "hit", "screenview" } };
        }

        public partial class EventBuilder : Java.Lang.Object
        {
            private readonly Dictionary<string, string> _hit = new Dictionary<string, string> { { "hit", "event" } };

            public EventBuilder SetCategory(string category) { _hit["category"] = category; return this; }

            public EventBuilder SetAction(string action) { _hit["action"] = action; return this; }

            public EventBuilder SetLabel(string label) { _hit["label"] = label; return this; }

            public IDictionary<string, string> Build() => new Dictionary<string, string>(_hit);
        }
    }
}

namespace Android.Gms.Auth.Api.SignIn
{
    public partial class GoogleSignInOptions : Java.Lang.Object
    {
        public static GoogleSignInOptions DefaultSignIn { get; } = new GoogleSignInOptions();

        public string ServerClientId { get; private set; }

        public bool RequestsEmail { get; private set; }

        public partial class Builder : Java.Lang.Object
        {
            private readonly GoogleSignInOptions _options = new GoogleSignInOptions();

            public Builder(GoogleSignInOptions options)
            {
            }

            public Builder RequestServerAuthCode(string serverClientId)
            {
                _options.ServerClientId = serverClientId;
                return this;
            }

            public Builder RequestEmail()
            {
                _options.RequestsEmail = true;
                return this;
            }

            public GoogleSignInOptions Build() => _options;
        }
    }

    public static partial class GoogleSignIn
    {
        public static GoogleSignInClient GetClient(Activity activity, GoogleSignInOptions options) => new GoogleSignInClient(options);

        /// <summary>
        /// A setting of the stand-in: the server auth code of the account the user picks on
        /// Google's sign-in screen; null when the user backs out without one.
        /// </summary>
        public static string AccountServerAuthCode { get; set; }
    }

    /// <summary>
    /// SignInIntent names Google's sign-in screen, which is not part of the app. Started for a
    /// result, it answers Ok with the account picked (its server auth code when the options
    /// asked for one), or Canceled with no account.
    /// </summary>
    public partial class GoogleSignInClient : Java.Lang.Object
    {
        public GoogleSignInClient(GoogleSignInOptions options)
        {
            Options = options;
        }

        public GoogleSignInOptions Options { get; }

        public Intent SignInIntent => new Intent("com.google.android.gms.auth.GOOGLE_SIGN_IN") { Answer = Answer };

        private (Result, Intent) Answer()
        {
            var code = GoogleSignIn.AccountServerAuthCode;
            if (code == null)
                return (Result.Canceled, new Intent());
            var account = new GoogleSignInAccount { ServerAuthCode = Options.ServerClientId != null ? code : null };
            return (Result.Ok, new Intent().PutExtra(GoogleSignInResult.AccountExtra, account));
        }
    }

    public partial class GoogleSignInAccount : Java.Lang.Object, Android.OS.IParcelable
    {
        public string ServerAuthCode { get; set; }
    }

    /// <summary>What the sign-in screen answered: the account, or none when it was cancelled.</summary>
    public partial class GoogleSignInResult : Java.Lang.Object
    {
        internal const string AccountExtra = "googleSignInAccount";

        public GoogleSignInResult(GoogleSignInAccount account)
        {
            SignInAccount = account;
        }

        public GoogleSignInAccount SignInAccount { get; }

        public bool IsSuccess => SignInAccount != null;
    }
}

namespace Android.Gms.Auth.Api
{
    public static partial class Auth
    {
        public static SignIn.IGoogleSignInApi GoogleSignInApi { get; } = new SignIn.GoogleSignInApi();
    }
}

namespace Android.Gms.Auth.Api.SignIn
{
    public partial interface IGoogleSignInApi : Android.Runtime.IJavaObject
    {
        /// <summary>Reads the sign-in screen's answer; null without data.</summary>
        GoogleSignInResult GetSignInResultFromIntent(Intent data);
    }

    internal sealed partial class GoogleSignInApi : Java.Lang.Object, IGoogleSignInApi
    {
        public GoogleSignInResult GetSignInResultFromIntent(Intent data)
            => data == null ? null : new GoogleSignInResult(data.GetParcelableExtra(GoogleSignInResult.AccountExtra) as GoogleSignInAccount);
    }
}

namespace Android.Gms.Common.Apis
{
    /// <summary>The app imports this namespace (GoogleService) without using a type from it.</summary>
    internal static partial class NamespaceMarker
    {
    }
}

namespace Android.Gms.TagManager
{
    /// <summary>Nothing is loaded: initialising is recorded in DeviceLog.</summary>
    public static partial class TagManagerService
    {
        public static bool Initialized { get; private set; }

        public static void Initialize(Context context)
        {
            Initialized = true;
            DeviceLog.Record("analytics", "tag manager initialised");
        }
    }
}

namespace Firebase.Analytics
{
    /// <summary>Nothing is sent anywhere: each event is recorded in DeviceLog.</summary>
    public partial class FirebaseAnalytics : Java.Lang.Object
    {
        private static FirebaseAnalytics _instance;

        public static FirebaseAnalytics GetInstance(Context context) => _instance ??= new FirebaseAnalytics();

        public void LogEvent(string name, Bundle parameters)
        {
            DeviceLog.Record("analytics", parameters == null ? $"firebase {name}" : $"firebase {name} {parameters}");
        }
    }
}

namespace Firebase.Messaging
{
    /// <summary>A push message: who sent it, its data and its notification part.</summary>
    public partial class RemoteMessage : Java.Lang.Object
    {
        public RemoteMessage(string from, IDictionary<string, string> data, Notification notification = null)
        {
            From = from;
            Data = data;
            _notification = notification;
        }

        private readonly Notification _notification;

        public string From { get; }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification() => _notification;

        public partial class Notification : Java.Lang.Object
        {
            public string Title { get; set; }

            public string Body { get; set; }
        }
    }

    /// <summary>
    /// Receives push messages and token changes. With no push server here, the host delivers
    /// them by calling OnMessageReceived and OnNewToken.
    /// </summary>
    public partial class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }
    }
}
