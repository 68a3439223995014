/*
 * Start banner screen: the banner layout bound to StartBannerViewModel. It is drawn under a
 * transparent status bar, with the base toolbar setup switched off.
 */
using Android.OS;
using Android.Views;
using Meldabex.Core.ViewModels.StartBanner;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.StartBanner
{
    public class StartBannerFragment : MeldabexCommonFragment<StartBannerViewModel>
    {
        public StartBannerFragment() : base(Resource.Layout.startbanner)
        {
            StatusBarType = StatusBarType.Transparent;
            SetupToolbar = false;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
        }

    }
}
