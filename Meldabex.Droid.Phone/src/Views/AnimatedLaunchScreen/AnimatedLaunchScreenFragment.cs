/*
 * Hosts the animated launch screen view model in a fragment that uses a cyan status bar and hides
 * the bottom tab bar once its view exists.
 */
using System.Timers;
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Binding.BindingContext;
using AndroidX.RecyclerView.Widget;
using Meldabex.Droid.Phone.Views._base;
using Meldabex.Core.ViewModels.AnimatedLaunchScreen;
using Meldabex.Core.Helpers;

namespace Meldabex.Droid.Phone.Views.AnimatedLaunchScreen
{
    public class AnimatedLaunchScreenFragment : MeldabexCommonFragment<AnimatedLaunchScreenViewModel>
    {
        public AnimatedLaunchScreenFragment() : base(Resource.Layout.fragment_animated_launch_screen_layout)
        {
            StatusBarType = Enums.StatusBarType.Cyan;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The tab bar is hidden only after the base class has set up the view; with a null
            // view that step is skipped.
            if (view is null)
                return;
            
            ChangeBottomTabBarVisibility(false);
        }
    }
}
