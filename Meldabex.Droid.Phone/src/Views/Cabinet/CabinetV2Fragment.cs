/*
 * Shows the cabinet in a ChromeWebView and reacts to events that the web view's client reports.
 * The client's callbacks toggle a progress overlay, log out through the view model, raise or
 * restore screen brightness, open a ticket PDF in an external app, and report opened URLs to the
 * view model. Brightness is raised by saving the window's current value and setting it to 1. It is
 * restored when the page turns it off or when the fragment is destroyed.
 */
using System.IO.Compression;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Fragment.App;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels.Cabinet;
using Meldabex.Droid.Phone.Base.Listeners;
using Meldabex.Droid.Phone.Controls.ChromeWebView;
using Android.Webkit;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Views._base;
using Meldabex.Droid.Phone.Views.Cabinet.Activities;
using Meldabex.Droid.Phone.Views.Cabinet.Details;
using Meldabex.Droid.Phone.Views.Cabinet.Orders;
using Meldabex.Droid.Phone.Views.Cabinet.Profile;
using Meldabex.Droid.Phone.Views.Cabinet.Settings;
using Meldabex.Droid.Phone.Views.Cabinet.Tickets;
using AndroidX.AppCompat.App;

using Fragment = AndroidX.Fragment.App.Fragment;

namespace Meldabex.Droid.Phone.Views.Cabinet
{
    public class CabinetV2Fragment : MeldabexCommonFragment<CabinetV2ViewModel>
    {
        private CabinetWebViewClient _meldabexWebViewClient;
        private FrameLayout _progress;
        /// <summary>
        /// Starts at 1, meaning nothing has been saved yet. TurnOffBrightness restores only a saved
        /// value below 1.
        /// </summary>
        private float _previousBrightness = 1;

        public CabinetV2Fragment() : base(
            Resource.Layout.fragment_cabinet2)
        {
            StatusBarType = StatusBarType.White;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            _progress = view.FindViewById<FrameLayout>(Resource.Id.progress);
            var webView = view.FindViewById<ChromeWebView>(Resource.Id.webView);

            // The client holds callbacks into this fragment, so all web page events come back
            // through the methods below.
            _meldabexWebViewClient = new CabinetWebViewClient
            {
                Loading = WebViewClinetLoading,
                Logout = Logout,
                SetBrightness = SetBrightness,
                DownloadTicket = DownloadTicket,
                ReportOpennedUrl = ViewModel.ReporOpennedUrl
            };

            webView.SetWebViewClient(_meldabexWebViewClient);
        }

        /// <summary>
        /// When true, the up button is hidden and the window is set to full brightness. When false,
        /// the up button is shown again and the saved brightness is restored.
        /// </summary>
        private void SetBrightness(bool set)
        {
            var activity = Activity as AppCompatActivity;
            if (set)
            {
                if (activity != null)
                {
                    activity.SupportActionBar?.SetDisplayHomeAsUpEnabled(false);
                    var layout = activity.Window.Attributes;
                    // The saved value can be the default -1, which means no override; that is
                    // below 1, so it gets restored later.
                    _previousBrightness = layout.ScreenBrightness;
                    layout.ScreenBrightness = 1F;
                    activity.Window.Attributes = layout;
                }
            }
            else
            {
                if (activity != null)
                {
                    activity.SupportActionBar?.SetDisplayHomeAsUpEnabled(true);
                }

                TurnOffBrightness();
            }
        }

        private async void DownloadTicket(string url)
        {
            try
            {
                url = await CabinetV2ViewModel.GetPdfUrl(url);
                // After the await the fragment may have been detached, and then starting an
                // activity from it would fail. So the URL is dropped.
                if (!IsAdded)
                    return;
                var intent = new Intent(Intent.ActionView);
                var uri = Android.Net.Uri.Parse(url);
                intent.SetData(uri);
                this.StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
            }
        }

        private void WebViewClinetLoading(bool loading)
        {
            _progress.Visibility = loading ? ViewStates.Visible : ViewStates.Gone;
        }

        private void Logout()
        {
            ViewModel.Logout();
        }

        public override void OnDestroy()
        {
            // Restoring here means that leaving the page while a ticket is shown does not keep the
            // window at full brightness.
            TurnOffBrightness();
            base.OnDestroy();
        }

        /// <summary>
        /// Restores only if a value below 1 was saved and the window is still exactly at 1. For
        /// example, a saved -1 with current 1 gives -1, while a brightness changed elsewhere is
        /// kept.
        /// </summary>
        private void TurnOffBrightness()
        {
            if (_previousBrightness < 1)
            {
                var activity = Activity as AppCompatActivity;
                if (activity != null)
                {
                    var layout = activity.Window.Attributes;
                    if (layout.ScreenBrightness == 1F)
                    {
                        layout.ScreenBrightness = _previousBrightness;
                        activity.Window.Attributes = layout;
                    }
                }
            }
        }
    }
}
