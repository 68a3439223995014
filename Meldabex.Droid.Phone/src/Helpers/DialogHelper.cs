/*
 * Shows a single-choice list dialog on the main thread over the current top activity.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using MvvmCross;
using MvvmCross.Platforms.Android;

namespace Meldabex.Droid.Phone.Helpers
{
    public static class DialogHelper
    {
        public static void SingleVariants(System.Collections.Generic.IEnumerable<string> variants, Action<int> answer, string title = null, int checkedItem = -1, Action onCancel = null)
        {
            // Posting to the application's synchronization context lets callers on any thread use
            // this helper, but the dialog appears later and the method returns at once.
            Application.SynchronizationContext.Post(ignored =>
            {
                var activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

                // With no top activity the dialog is not shown and neither callback runs.
                if (activity == null)
                    return;

                // Any exception while building or showing the dialog is swallowed, and then
                // neither callback runs.
                try
                {
                    AlertDialog dialog = null;
                    EventHandler onDismissHandler = null;

                    // Runs on dismissals that do not come from a selection, such as back or an
                    // outside tap. It unsubscribes itself so onCancel fires at most once.
                    onDismissHandler = (sender, e) =>
                    {
                        dialog.DismissEvent -= onDismissHandler;
                        onCancel?.Invoke();
                    };

                    dialog = new AlertDialog.Builder(activity)
                        .SetSingleChoiceItems(variants.ToArray(), checkedItem, (s, e) =>
                        {
                            answer(e.Which);
                            // The dismiss handler is removed before Dismiss so that choosing an
                            // item reports only the index and never onCancel.
                            dialog.DismissEvent -= onDismissHandler;
                            dialog.Dismiss();
                        })
                        .Create();

                    if (!string.IsNullOrEmpty(title))
                        dialog.SetTitle(title);

                    dialog.DismissEvent += onDismissHandler;

                    dialog.Show();
                }
                catch (Exception)
                {

                }
            }, null);
        }
    }
}
