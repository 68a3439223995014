/*
 * Subscription page of the tickets screen. It feeds the view model's AbonItems to the snapping
 * list in TicketsCommonFragment and inflates the subscriptions layout.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels.Cabinet.Tickets;
using Meldabex.Droid.Phone.Base;

namespace Meldabex.Droid.Phone.Views.Cabinet.Tickets
{
    public class TicketsSubscriptionsFragment : TicketsCommonFragment
    {
        /// <summary>
        /// Assumes the view model is a TicketsViewModel. The barcode toggling works on AbonItems.
        /// </summary>
        protected override MvxObservableCollection<TicketItemVm> Items => (ViewModel as TicketsViewModel).AbonItems;

        public TicketsSubscriptionsFragment()
        {

        }

        /// <summary>
        /// Forwards the optional position that the base scrolls to on resume.
        /// </summary>
        public TicketsSubscriptionsFragment(int scrollTo = -1) : base(scrollTo)
        { }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.EnsureBindingContextIsSet(inflater);
            return this.BindingInflate(Resource.Layout.fragment_my_tickets_subscriptions, null);
        }

    }
}
