/*
 * Base for the order-history pages. Each order item is flattened into a header row followed by its
 * tickets. When a ticket row is bound, its barcode container is shown or hidden based on that
 * ticket's ShowBarcode flag and whether it is the last row of its section.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.DroidX.RecyclerView;
using Meldabex.Droid.Phone.Adapters.FlatGroupAdapter;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Base.Extentions;
using Android.OS;

namespace Meldabex.Droid.Phone.Views.Cabinet.Tickets
{
    public class TicketsOrdersCommonFragment : MvxFragment
    {
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView);

            // The selector returns an order's Tickets as the rows of its section, so every source
            // item must be a TicketsOrderItemVm.
            recyclerView.Adapter = new FlatGroupMvxAdapter(
                source => (source as Core.ViewModels.Cabinet.Tickets.TicketsOrderItemVm).Tickets,
                BindingContext,
                Resource.Layout.item_tickets_header_with_date
                )
            {
                HasHeader = item => true,
                TuneSectionItemOnBind = (first, last, viewHolder) =>
                {
                    // The bound item is expected to be a TicketBaseItemVm.
                    var data = (viewHolder as MvvmCross.DroidX.RecyclerView.MvxRecyclerViewHolder).DataContext as Core.ViewModels.Cabinet.Tickets.TicketBaseItemVm;
                    (viewHolder.ItemView.FindViewById(Resource.Id.barcodeContainer)).Visibility =
                        (data.ShowBarcode || last).ToVisibility(false);
                }
            };
        }
    }
}
