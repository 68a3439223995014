/*
 * Parking page of order history, which inflates its own layout and uses the inherited list setup.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Meldabex.Droid.Phone.Views.Cabinet.Tickets
{
    public class TicketsOrdersParkingFragment : TicketsOrdersCommonFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.EnsureBindingContextIsSet(inflater);
            return this.BindingInflate(Resource.Layout.fragment_my_tickets_orders_parking, null);
        }
    }
}
