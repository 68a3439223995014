/*
 * Holds one order of tickets: number, date, price, payment status, timestamp and its ticket list.
 * Deserialization uses the parameterless constructor. The second constructor wraps a single season
 * pass as a paid order with one ticket, so pass holders go through the same checks as buyers. That
 * constructor leaves Date, OrderPrice and TimeStamp unset.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Meldabex.API.Models.UserModels;

namespace Meldabex.API.Models.Orders
{
    public sealed class TicketsOrderModel
    {
        [JsonProperty("ORDER_NUM")]
        public string? OrderNum { get; set; }

        [JsonProperty("DATE")]
        public string? Date { get; set; }

        [JsonProperty("ORDER_PRICE")]
        public string? OrderPrice { get; set; }
        
        [JsonProperty("PAYMENT_STATUS")]
        public TicketPaymentStatus PaymentStatus { get; set; }

        [JsonProperty("TIMESTAMP")]
        public string TimeStamp { get; set; }

        [JsonProperty("TICKETS")]
        public List<TicketModel>? Tickets { get; set; }

        /// <summary>
        /// Gives Newtonsoft a parameterless constructor, since the class also declares a
        /// constructor that takes a pass.
        /// </summary>
        public TicketsOrderModel() : base()
        {
        }

        public TicketsOrderModel(UserCardAbonModel userCardAbonModel) : this()
        {
            // Marked Paid so that IsPaidOrder in TicketsOrdersModel accepts this synthetic order.
            PaymentStatus = TicketPaymentStatus.Paid;
            OrderNum = userCardAbonModel.AbonNo;

            Tickets = new List<TicketModel>() {  
                new TicketModel(userCardAbonModel) 
            };
        }
    }
}
