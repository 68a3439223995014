// Stand-in for Google Play services' saved logins and tasks (Android.Gms.Auth.Api.Credentials, Android.Gms.Tasks, Android.Gms.Common.Apis exceptions, Android.Gms.Common availability), Java.Lang.Exception and Android.Content.IntentSender of Xamarin.Android (not served here): written from this app's callers.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;

namespace Java.Lang
{
    public partial class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }
}

namespace Android.Content
{
    public partial class IntentSender : Java.Lang.Object
    {
        public partial class SendIntentException : Java.Lang.Exception
        {
            public SendIntentException(string message) : base(message)
            {
            }
        }
    }
}

namespace Android.Gms.Tasks
{
    public partial interface IOnCompleteListener : Android.Runtime.IJavaObject
    {
        void OnComplete(Task task);
    }

    /// <summary>
    /// The outcome of a Play services call. The calls here finish at once, so a listener added
    /// to a task is told straight away.
    /// </summary>
    public partial class Task : Java.Lang.Object
    {
        private Task(Java.Lang.Object result, Java.Lang.Exception exception)
        {
            Result = result;
            Exception = exception;
        }

        public bool IsSuccessful => Exception == null;

        public Java.Lang.Object Result { get; }

        public Java.Lang.Exception Exception { get; }

        internal static Task FromResult(Java.Lang.Object result) => new Task(result, null);

        internal static Task FromException(Java.Lang.Exception exception) => new Task(null, exception);

        public Task AddOnCompleteListener(IOnCompleteListener listener)
        {
            listener?.OnComplete(this);
            return this;
        }
    }
}

namespace Android.Gms.Common.Apis
{
    public partial class ApiException : Java.Lang.Exception
    {
        public ApiException(int statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }

    /// <summary>A failure the user can resolve on a Play services screen, which is not part of the app.</summary>
    public partial class ResolvableApiException : ApiException
    {
        public ResolvableApiException(int statusCode, string message) : base(statusCode, message)
        {
        }

        public void StartResolutionForResult(Activity activity, int requestCode)
            => activity.StartActivityForResult(new Intent("com.google.android.gms.common.api.RESOLUTION"), requestCode);
    }

    public static partial class CommonStatusCodes
    {
        public const int SignInRequired = 4;
    }
}

namespace Android.Gms.Common
{
    public static partial class ConnectionResult
    {
        public const int Success = 0;
    }

    /// <summary>Play services on this device: present and up to date.</summary>
    public partial class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
    }
}

namespace Android.Gms.Auth.Api.Credentials
{
    /// <summary>A saved login: identifier and password.</summary>
    public partial class Credential : Java.Lang.Object
    {
        private Credential(string id, string password)
        {
            Id = id;
            Password = password;
        }

        public string Id { get; }

        public string Password { get; }

        public partial class Builder : Java.Lang.Object
        {
            private readonly string _id;
            private string _password;

            public Builder(string id)
            {
                _id = id;
            }

            public Builder SetPassword(string password)
            {
                _password = password;
                return this;
            }

            public Credential Build() => new Credential(_id, _password);
        }
    }

    public partial class CredentialRequest : Java.Lang.Object
    {
        private CredentialRequest(bool passwordLoginSupported)
        {
            IsPasswordLoginSupported = passwordLoginSupported;
        }

        public bool IsPasswordLoginSupported { get; }

        public partial class Builder : Java.Lang.Object
        {
            private bool _passwordLoginSupported;

            public Builder SetPasswordLoginSupported(bool supported)
            {
                _passwordLoginSupported = supported;
                return this;
            }

            public CredentialRequest Build() => new CredentialRequest(_passwordLoginSupported);
        }
    }

    public partial class CredentialRequestResponse : Java.Lang.Object
    {
        internal CredentialRequestResponse(Credential credential)
        {
            Credential = credential;
        }

        public Credential Credential { get; }
    }

    public static partial class Credentials
    {
        public static CredentialsClient GetClient(Activity activity) => CredentialsClient.Instance;
    }

    /// <summary>
    /// The device's saved logins, kept for the app's run. Saving a login with an identifier
    /// replaces the one saved before; a request for password logins answers the last one saved,
    /// or fails (sign-in required) when there is none.
    /// </summary>
    public partial class CredentialsClient : Java.Lang.Object
    {
        internal static CredentialsClient Instance { get; } = new CredentialsClient();

        private readonly List<Credential> _saved = new List<Credential>();

        public Android.Gms.Tasks.Task Save(Credential credential)
        {
            lock (_saved)
            {
                _saved.RemoveAll(c => c.Id == credential.Id);
                _saved.Add(credential);
            }
            return Android.Gms.Tasks.Task.FromResult(null);
        }

        public Android.Gms.Tasks.Task Request(CredentialRequest request)
        {
            Credential credential;
            lock (_saved)
                credential = request.IsPasswordLoginSupported ? _saved.LastOrDefault(c => c.Password != null) : null;
            return credential != null
                ? Android.Gms.Tasks.Task.FromResult(new CredentialRequestResponse(credential))
                : Android.Gms.Tasks.Task.FromException(new Android.Gms.Common.Apis.ApiException(Android.Gms.Common.Apis.CommonStatusCodes.SignInRequired, "no saved login"));
        }
    }
}
