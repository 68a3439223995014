namespace Meldabex.Core.ViewModels.Cabinet.Tickets
{
    using System.Collections.Generic;
    using System.Linq;
    using MvvmCross.ViewModels;
    using Meldabex.API.Models.Orders;

    /// <summary>
    /// One order of the orders tabs: its header (number, date, price, paid) and the tickets of
    /// the order that belong to the tab.
    /// </summary>
    public class TicketsOrderItemVm : MvxViewModel
    {
        public string OrderNum { get; }

        public string Date { get; }

        public string Price { get; }

        public bool Paid { get; }

        public List<TicketBaseItemVm> Tickets { get; }

        public TicketsOrderItemVm(TicketsOrderModel order, IEnumerable<TicketModel> tickets)
        {
            OrderNum = order.OrderNum;
            Date = order.Date;
            Price = order.OrderPrice;
            Paid = order.PaymentStatus == TicketPaymentStatus.Paid;

            Tickets = tickets.Select(ticket =>
            {
                // Paid is set before DataInit, which builds the download link only for paid
                // orders.
                var item = new TicketBaseItemVm(ticket) { Paid = Paid };
                item.DataInit(order, ticket);
                return item;
            }).ToList();
        }
    }
}
