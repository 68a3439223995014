/*
 * Shows order history as three tabs over one TicketsOrdersViewModel: Subscriptions, Tickets and
 * Parking. The starting tab depends on the view model's ExistAbonComingMatches flag. Each page
 * creates its own fragment, and the titles come from CabinetResources.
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
    public class TicketsOrdersFragment : MvxFragment<TicketsOrdersViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.EnsureBindingContextIsSet(inflater);
            return this.BindingInflate(Resource.Layout.fragment_my_tickets_orders, null);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var tabs = view.FindViewById<TabLayout>(Resource.Id.tabs);
            var viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager);

            // The pager is left without an adapter if the tabs, the pager or the view model is
            // missing.
            if (tabs != null && viewPager != null && ViewModel != null)
            {
                viewPager.Adapter = new MvxSingleViewModelPagerAdapter(Context, BindingContext, ChildFragmentManager, 3)
                {
                    GetTitleFunc = GetTitleFunc,
                    FragmentCreator = FragmentCreator
                };

                tabs.SetupWithViewPager(viewPager);
                // The choice is between page 0 and page 1 only, so Parking is never the starting
                // tab.
                tabs.SetScrollPosition(ViewModel.ExistAbonComingMatches ? 0 : 1, 0f, true);
                viewPager.CurrentItem = ViewModel.ExistAbonComingMatches ? 0 : 1;
            }
        }

        private Fragment FragmentCreator(int position, IMvxViewModel vm)
        {
            // The vm argument is not used, so each page inherits the pager's binding context.
            switch (position)
            {
                case 0:
                    return new TicketsOrdersSubscriptionsFragment();
                case 1:
                    return new TicketsOrdersTicketsFragment();
                case 2:
                // Every index from 2 up creates the parking page.
                default:
                    return new TicketsOrdersParkingFragment();
            }
        }

        private string GetTitleFunc(int page)
        {
            switch (page)
            {
                case 0:
                    return Core.Resources.Cabinet.CabinetResources.Subscriptions;
                case 1:
                    return Core.Resources.Cabinet.CabinetResources.Tickets;
                case 2:
                // Indexes from 2 up are titled Parking, which matches FragmentCreator.
                default:
                    return Core.Resources.Cabinet.CabinetResources.Parking;
            }
        }
    }
}
