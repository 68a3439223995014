/*
 * Shows the user's tickets as two tabs, Subscriptions at page 0 and Tickets at page 1, over one
 * shared TicketsViewModel. The view model's Subscriptions flag picks the starting tab. ScrollTo is
 * passed only to the page that matches that tab. While the fragment lives, the window brightness
 * is forced to full, and the earlier value is put back in OnDestroy.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels.Cabinet.Tickets;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;
using Meldabex.Droid.Phone.Base.Fragments;

namespace Meldabex.Droid.Phone.Views.Cabinet.Tickets
{
    public class TicketsFragment : CommonFragment<TicketsViewModel>
    {
        /// <summary>
        /// Holds the window brightness read in OnActivityCreated, so OnDestroy can restore it.
        /// </summary>
        private float _previousBrightness = 1f;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.EnsureBindingContextIsSet(inflater);
            return this.BindingInflate(Resource.Layout.fragment_v2_mytikects, null);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var tabs = view.FindViewById<TabLayout>(Resource.Id.tabs);
            var viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager);

            viewPager.Adapter = new MvxSingleViewModelPagerAdapter(Context, BindingContext, ChildFragmentManager, 2)
            {
                GetTitleFunc = GetTitleFunc,
                FragmentCreator = FragmentCreator
            };

            tabs.SetupWithViewPager(viewPager);
            // The tab strip and the pager are both moved, so the highlighted tab and the visible
            // page agree from the start.
            tabs.SetScrollPosition(ViewModel.Subscriptions ? 0 : 1, 0f, true);
            viewPager.CurrentItem = ViewModel.Subscriptions ? 0 : 1;
        }

        private Fragment FragmentCreator(int position, IMvxViewModel vm)
        {
            // Assumes the pager's view model is a TicketsViewModel.
            var scrollTo = (vm as TicketsViewModel).ScrollTo;

            switch (position)
            {
                case 0:
                    // Only the page matching the starting tab receives ScrollTo. With
                    // Subscriptions false and ScrollTo 4, this page gets -1 and the tickets page
                    // gets 4.
                    return new TicketsSubscriptionsFragment(ViewModel.Subscriptions ? scrollTo : -1);
                case 1:
                // Any index other than 0 falls through to the tickets page.
                default:
                    return new TicketsTicketsFragment(!ViewModel.Subscriptions ? scrollTo : -1);
            }
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            if (Activity != null)
            {
                var layoutParams = Activity.Window.Attributes;
                // The current value is saved before it is replaced. A negative saved value is
                // Android's marker for no brightness override.
                _previousBrightness = layoutParams.ScreenBrightness;
                // Setting 1f requests full brightness for as long as this window shows the
                // fragment.
                layoutParams.ScreenBrightness = 1f;
                // The attributes are assigned back to the window, because changing the object
                // alone does not update the window.
                Activity.Window.Attributes = layoutParams;
            }
        }

        public override void OnDestroy()
        {
            if (Activity != null)
            {
                var layoutParams = Activity.Window.Attributes;
                // Reapplies the value saved at startup. This depends on OnActivityCreated having
                // run first, and otherwise restores the initial 1f.
                layoutParams.ScreenBrightness = _previousBrightness;
                Activity.Window.Attributes = layoutParams;
            }

            base.OnDestroy();
        }

        private string GetTitleFunc(int page)
        {
            switch (page)
            {
                case 0:
                    return Core.Resources.Cabinet.CabinetResources.Subscriptions;
                case 1:
                default:
                    return Core.Resources.Cabinet.CabinetResources.Tickets;
            }
        }
    }
}
