/*
 * Tickets page of the tickets screen. It feeds the view model's Tickets collection to the snapping
 * list in TicketsCommonFragment.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Cabinet.Tickets;

namespace Meldabex.Droid.Phone.Views.Cabinet.Tickets
{
    public class TicketsTicketsFragment : TicketsCommonFragment
    {
        /// <summary>
        /// Assumes a TicketsViewModel. The snapped item's barcode flag is set on Tickets.
        /// </summary>
        protected override MvvmCross.ViewModels.MvxObservableCollection<TicketItemVm> Items => (ViewModel as TicketsViewModel).Tickets;

        public TicketsTicketsFragment()
        { }

        /// <summary>
        /// Passes the optional scroll position through to the base.
        /// </summary>
        public TicketsTicketsFragment(int scrollTo = -1) : base(scrollTo)
        { }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.EnsureBindingContextIsSet(inflater);
            return this.BindingInflate(Resource.Layout.fragment_my_tickets_tickets, null);
        }
    }
}
