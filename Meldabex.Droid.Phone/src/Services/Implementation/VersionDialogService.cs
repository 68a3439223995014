/*
 * Supplies the platform dialog for the shared version check: the base service decides when to call
 * ShowDialog, and this class builds a MeldabexDialog on the current top activity with the update
 * and postpone labels in upper case. Tapping update opens the app's store listing, and tapping the
 * other button dismisses the dialog.
 */
using System;
using Android.Content;
using MvvmCross.Platforms.Android;
using Meldabex.API.Services;
using Meldabex.Core.Services.Implementation;
using Meldabex.Droid.Phone.Controls.MeldabexDialog;
using Meldabex.Core.Resources.Global;

namespace Meldabex.Droid.Phone.Services.Implementation
{
    public class VersionDialogService : BaseVersionDialogService
    {
        private readonly IMvxAndroidCurrentTopActivity _currentTopActivity;
        /// <summary>
        /// Kept so CloseDialog can dismiss the dialog that ShowDialog created; each ShowDialog call
        /// replaces it.
        /// </summary>
        private MeldabexDialog _versionDialog;

        public VersionDialogService(IVersionService versionService, IMvxAndroidCurrentTopActivity currentTopActivity) : base(versionService)
        {
            _currentTopActivity = currentTopActivity;
        }

        protected override void ShowDialog()
        {
            // The top activity serves as the context, so the dialog appears over whichever screen
            // is showing.
            _versionDialog = MeldabexDialog.Create(GlobalResources.NewVersionAvailable, GlobalResources.Update.ToUpper(), GlobalResources.NextTime.ToUpper(), OpenPlayStore, CloseDialog, _currentTopActivity.Activity, Resource.Style.DialogMeldabex);
            _versionDialog.Show();
        }

        private void OpenPlayStore()
        {
            var packageName = _currentTopActivity.Activity.PackageName;
            // The market URI is sent only to the store app's package; if starting it throws, for
            // example because that app is not installed, the same listing is opened from the web
            // address instead.
            try
            {
                // The update tap leaves the dialog open while the store is shown.
                var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + packageName));
                intent.SetPackage("com.android.vending");
                _currentTopActivity.Activity.StartActivity(intent);
            }
            catch (Exception)
            {
                var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + packageName));
                _currentTopActivity.Activity.StartActivity(intent);
            }
        }

        private void CloseDialog()
        {
            _versionDialog.Dismiss();
            // Cleared so the dismissed dialog is not kept referenced.
            _versionDialog = null;
        }
    }
}
