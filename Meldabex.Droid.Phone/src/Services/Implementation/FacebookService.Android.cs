/*
 * Facebook sign-in for Android, kept in one shared instance that resolves a Task with the current
 * access token string. Login either reuses a valid cached token or starts the SDK login screen.
 * The SDK reports the login through OnSuccess, OnCancel or OnError, but only if the activity
 * passes its results to OnActivityResult. A successful login then sends a Graph "me" request,
 * whose response settles the pending task in OnCompleted.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Java.Interop;
using Java.Lang;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.ViewModels;
using Org.Json;
using Profile = Xamarin.Facebook.Profile;
using Object = Java.Lang.Object;
using System;
using System.Threading.Tasks;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Exception = System.Exception;

namespace Meldabex.Droid.Phone.Services.Implementation
{
    public class FacebookService : Object, GraphRequest.IGraphJSONObjectCallback, GraphRequest.ICallback, IFacebookCallback
    {
        /// <summary>
        /// Replaced on every Login call, so only the latest caller's task is settled. TrySet calls
        /// keep later callbacks from throwing once it is settled.
        /// </summary>
        private TaskCompletionSource<string> tcs;
        private FBTracker traker;

        static FacebookService instance;

        /// <summary>
        /// Built on first access, which also registers the login callback once for the life of the
        /// process.
        /// </summary>
        public static FacebookService Instance { get { return instance ?? (instance = new FacebookService()); } }

        protected Activity CurrentActivity => Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        private readonly Xamarin.Facebook.ICallbackManager _callbackManager = CallbackManagerFactory.Create();

        private FacebookService()
        {
            LoginManager.Instance.RegisterCallback(_callbackManager, this);
        }

        public Task<string> Login()
        {
            var permissions = new[] { "public_profile", "email"};
            tcs = new TaskCompletionSource<string>();
            var accessToken = AccessToken.CurrentAccessToken;
            // A cached unexpired token skips the login screen and goes straight to the Graph
            // request.
            if (accessToken != null && accessToken.IsExpired == false)
            {
                LoadFacebookFields(accessToken);
                return tcs.Task;
            }

            LoginManager.Instance.LogInWithReadPermissions(CurrentActivity, permissions);

            return tcs.Task;
        }

        /// <summary>
        /// The JSON argument is ignored. The response is checked in the overload below.
        /// </summary>
        public void OnCompleted(JSONObject p0, Xamarin.Facebook.GraphResponse p1)
        {
            OnCompleted(p1);
        }

        public void OnCompleted(Xamarin.Facebook.GraphResponse response)
        {
            // A missing JSON body or token ends the task as cancelled. Otherwise it returns the
            // token, not the fetched profile data.
            if (response?.JSONObject == null || AccessToken.CurrentAccessToken?.Token == null)
            {
                tcs?.TrySetException(new OperationCanceledException());
                return;
            }

            tcs.TrySetResult(AccessToken.CurrentAccessToken.Token);
        }

        private void Traker_OnProfileChanged(Profile oldProfile, Profile currentProfile)
        {
            traker.StopTracking();
            tcs?.TrySetResult(AccessToken.CurrentAccessToken.Token);
        }

        public void OnCancel()
        {
            traker?.StopTracking();
            tcs?.TrySetException(new OperationCanceledException());
        }

        public void OnError(FacebookException p0)
        {
            traker?.StopTracking();
            tcs?.TrySetException(new Exception(p0.Message));
        }

        public void OnSuccess(Object result)
        {
            // A result that casts to null leaves the task pending.
            var loginResult = result.JavaCast<LoginResult>();

            if (loginResult == null)
                return;

            LoadFacebookFields(loginResult.AccessToken);
        }

        private void LoadFacebookFields(AccessToken token)
        {
            var parameters = new Bundle();
            // Asks for id, email and a picture sized 1000 by 1000. The reply is delivered to
            // OnCompleted on this instance.
            parameters.PutString("fields", "id,email,picture.width(1000).height(1000)");

            var myrequest = GraphRequest.NewMeRequest(token, this);
            myrequest.Parameters = parameters;
            myrequest.ExecuteAsync();
        }

        public void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // Without this forwarding, the login callbacks never run and the task never settles.
            _callbackManager?.OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// Passes profile changes on to whatever delegate is assigned.
        /// </summary>
        private class FBTracker : ProfileTracker
        {
            public Action<Profile, Profile> OnProfileChanged { get; set; }

            protected override void OnCurrentProfileChanged(Profile oldProfile, Profile currentProfile)
            {
                OnProfileChanged?.Invoke(oldProfile, currentProfile);
            }
        }
    }
}
