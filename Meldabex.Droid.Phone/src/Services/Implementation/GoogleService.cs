/*
 * Runs Google sign-in on Android and returns the server auth code asynchronously. Login builds the
 * sign-in options, starts the sign-in intent from the current top activity and returns a task that
 * stays pending until OnCompleted receives the resulting account. Both calls share one
 * TaskCompletionSource on a lazily created singleton, so OnCompleted has to come after a Login.
 */
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common.Apis;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;

namespace Meldabex.Droid.Phone.Services.Implementation
{
    public class GoogleService
    {
        private static GoogleService instance;

        public static GoogleService Instance
        {
            get
            {
                if (instance == null)
                    instance = new GoogleService();

                return instance;
            }
        }

        /// <summary>
        /// Each Login replaces this, so OnCompleted completes only the most recent task.
        /// </summary>
        TaskCompletionSource<string> tcs;

        public Task<string> Login()
        {
            tcs = new TaskCompletionSource<string>();

            var signInOptions
                = new GoogleSignInOptions
                    .Builder(GoogleSignInOptions.DefaultSignIn)
                        .RequestServerAuthCode("YOUR_GOOGLE_CLIENT_ID.apps.googleusercontent.com")
                        .RequestEmail()
                    .Build();

            var activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

            var signInIntent = GoogleSignIn.GetClient(activity, signInOptions).SignInIntent;
            // The sign-in result comes back through the activity's result handling, so the
            // returned task finishes only when OnCompleted is called.
            activity.StartActivityForResult(signInIntent, 101);

            return tcs.Task;
        }
        public void OnCompleted(GoogleSignInAccount account)
        {
            if (account == null || account.ServerAuthCode == null)
            {
                // A missing account or a missing auth code faults the task with
                // OperationCanceledException. The null-conditional call skips this if Login never
                // ran.
                tcs?.TrySetException(new OperationCanceledException());
                return;
            }

            // TrySetResult does nothing if the task is already complete, so a repeated callback
            // has no effect.
            tcs.TrySetResult(account.ServerAuthCode);
        }
    }
}
