/*
 * When the page starts, the user's merged orders are loaded once in the background. Then, on the
 * main thread, ExistAbonComingMatches is set and the orders are split by ticket type into three
 * bound collections. Cancellation is swallowed, connection errors and other exceptions go to the
 * base handlers, and Loading is set around the whole load.
 */
namespace Meldabex.Core.ViewModels.Cabinet.Tickets
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using ConnectionBase.Exceptions;
    using MvvmCross;
    using MvvmCross.ViewModels;
    using Meldabex.API.Models.Orders;
    using Meldabex.API.Services;

    /// <summary>
    /// Tickets tab of the older cabinet: the orders in three tabs, season passes, tickets and
    /// parking. An order with tickets of several kinds appears in each of their tabs.
    /// </summary>
    public class TicketsOrdersViewModel : BasePageViewModel
    {
        /// <summary>
        /// Each of the three collections is replaced whole on every load through ReplaceWith, never
        /// appended to.
        /// </summary>
        public MvxObservableCollection<TicketsOrderItemVm> SubscriptionOrders { get; } = new MvxObservableCollection<TicketsOrderItemVm>();

        public MvxObservableCollection<TicketsOrderItemVm> TicketOrders { get; } = new MvxObservableCollection<TicketsOrderItemVm>();

        public MvxObservableCollection<TicketsOrderItemVm> ParkingOrders { get; } = new MvxObservableCollection<TicketsOrderItemVm>();

        /// <summary>
        /// True when a paid order holds an active football season pass; the view then opens on
        /// the season passes tab.
        /// </summary>
        private bool _existAbonComingMatches;
        public bool ExistAbonComingMatches
        {
            get => _existAbonComingMatches;
            private set => SetProperty(ref _existAbonComingMatches, value);
        }

        private IUserService _apiService;
        /// <summary>
        /// Resolved from the IoC container on first use and kept afterwards.
        /// </summary>
        public IUserService ApiService => _apiService ?? (_apiService = Mvx.IoCProvider.Resolve<IUserService>());

        private async Task LoadContent()
        {
            Loading = true;
            try
            {
                // Cancelling OnUnbindCTS ends the request with OperationCanceledException, which
                // is caught silently below.
                var orders = await ApiService.GetMergedOrders(OnUnbindCTS);
                // A null response gives an empty list, so all three tabs are cleared rather than
                // left showing old orders.
                var list = orders?.Orders ?? new List<TicketsOrderModel>();

                // The flag and the bound collections are changed inside this callback so that the
                // views observing them are updated on the UI thread.
                InvokeOnMainThread(() =>
                {
                    // A null response leaves the flag false.
                    ExistAbonComingMatches = orders?.ExistAbonComingMatches() ?? false;
                    SubscriptionOrders.ReplaceWith(SetupItems(list, TicketType.Abon));
                    TicketOrders.ReplaceWith(SetupItems(list, TicketType.Ticket));
                    ParkingOrders.ReplaceWith(SetupItems(list, TicketType.Parking));
                }, true);
            }
            catch (OperationCanceledException) { }
            catch (ConnectionException cEx)
            {
                OnConnectionException(cEx);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            // Placed after the try/catch, so Loading is cleared after success and after every
            // caught exception.
            Loading = false;
        }

        private static IEnumerable<TicketsOrderItemVm> SetupItems(List<TicketsOrderModel> orders, TicketType type)
        {
            // An order whose Tickets is null, or holds no ticket of this type, is skipped. An
            // order holding one Abon ticket and two Parking tickets yields one item in each of
            // those two tabs, and each item carries only that tab's tickets.
            return orders
                .Where(order => order.Tickets?.Any(ticket => ticket.Type == type) == true)
                .Select(order => new TicketsOrderItemVm(order, order.Tickets.Where(ticket => ticket.Type == type)))
                .ToList();
        }

        public override void Start()
        {
            base.Start();
            // Start returns without waiting for the load.
            Task.Run(LoadContent);
        }
    }
}
