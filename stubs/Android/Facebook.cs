// Stand-in for Xamarin.Facebook (Xamarin.Facebook, Xamarin.Facebook.Login) and Org.Json (not served here): written from this app's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using DeviceServices;
using Org.Json;

namespace Xamarin.Facebook
{
    public partial interface ICallbackManager : IJavaObject
    {
        bool OnActivityResult(int requestCode, int resultCode, Intent data);
    }

    public static partial class CallbackManagerFactory
    {
        public static ICallbackManager Create() => new CallbackManager();

        private sealed class CallbackManager : Java.Lang.Object, ICallbackManager
        {
            public bool OnActivityResult(int requestCode, int resultCode, Intent data) => false;
        }
    }

    public partial interface IFacebookCallback : IJavaObject
    {
        void OnCancel();

        void OnError(FacebookException error);

        void OnSuccess(Java.Lang.Object result);
    }

    public partial class FacebookException : Java.Lang.Throwable
    {
        public FacebookException(string message) : base(message)
        {
        }
    }

    /// <summary>The signed-in user's token; there is none until a login succeeds.</summary>
    public partial class AccessToken : Java.Lang.Object
    {
        public static AccessToken CurrentAccessToken { get; set; }

        public string Token { get; set; }

        public DateTime Expires { get; set; }

        public bool IsExpired => DateTime.UtcNow >= Expires;
    }

    public partial class Profile : Java.Lang.Object
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }

    public abstract partial class ProfileTracker : Java.Lang.Object
    {
        public bool IsTracking { get; private set; } = true;

        protected abstract void OnCurrentProfileChanged(Profile oldProfile, Profile currentProfile);

        public void StopTracking() => IsTracking = false;
    }

    public partial class GraphResponse : Java.Lang.Object
    {
        public JSONObject JSONObject { get; set; }
    }

    /// <summary>A Graph API request. No Facebook server here: it completes with an empty response (no body).</summary>
    public partial class GraphRequest : Java.Lang.Object
    {
        private readonly AccessToken _token;
        private readonly IGraphJSONObjectCallback _callback;

        private GraphRequest(AccessToken token, IGraphJSONObjectCallback callback)
        {
            _token = token;
            _callback = callback;
        }

        public Bundle Parameters { get; set; }

        public static GraphRequest NewMeRequest(AccessToken accessToken, IGraphJSONObjectCallback callback) => new GraphRequest(accessToken, callback);

        public void ExecuteAsync()
        {
            DeviceLog.Record("facebook", $"graph /me {Parameters}");
            var response = new GraphResponse();
            // The callback runs on a thread-pool thread and receives a null object. The Facebook
            // SDK delivers it on the main thread instead.
            System.Threading.Tasks.Task.Run(() => _callback?.OnCompleted(response.JSONObject, response));
        }

        public partial interface IGraphJSONObjectCallback : IJavaObject
        {
            void OnCompleted(JSONObject @object, GraphResponse response);
        }

        public partial interface ICallback : IJavaObject
        {
            void OnCompleted(GraphResponse response);
        }
    }
}

namespace Xamarin.Facebook.Login
{
    public partial class LoginResult : Java.Lang.Object
    {
        public AccessToken AccessToken { get; set; }
    }

    /// <summary>
    /// Facebook's login screen. There is no Facebook app or account here: a login is recorded in
    /// DeviceLog and ends as the user cancelling it.
    /// </summary>
    public partial class LoginManager : Java.Lang.Object
    {
        private readonly List<IFacebookCallback> _callbacks = new List<IFacebookCallback>();

        public static LoginManager Instance { get; } = new LoginManager();

        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback) => _callbacks.Add(callback);

        public void LogInWithReadPermissions(Activity activity, ICollection<string> permissions)
        {
            DeviceLog.Record("facebook", "login (" + string.Join(", ", permissions) + ") -> cancel");
            foreach (var callback in _callbacks.ToArray())
                callback.OnCancel();
        }
    }
}

namespace Org.Json
{
    /// <summary>A JSON object, kept as its text.</summary>
    public partial class JSONObject : Java.Lang.Object
    {
        private readonly string _json;

        public JSONObject(string json)
        {
            // The text is kept without parsing, so malformed JSON is accepted. Org.Json throws
            // JSONException for it.
            _json = json;
        }

        public override string ToString() => _json;
    }
}
