/*
 * Aggregates a user's ticket orders together with an optimal card and the main season-pass number.
 * Three query methods scan Orders. GetDefaultAbon picks a football season ticket,
 * ExistAbonComingMatches checks paid orders for an active pass, and ExistTicketComingMatches
 * checks paid orders for an active ticket whose match date is still ahead. Each method tolerates a
 * null Orders list, null orders and null ticket lists, returning null or false. IsPaidOrder is the
 * shared filter for the two boolean checks.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldabex.API.Models.UserModels;

namespace Meldabex.API.Models.Orders
{
    public sealed class TicketsOrdersModel
    {
        [JsonProperty("OPTIMAL_CARD")]
        public OptimalCard? OptimalCard { get; set; }

        [JsonProperty("ORDERS")]
        public List<TicketsOrderModel>? Orders { get; set; }

        [JsonProperty("MAIN_ABON_NUMBER")]
        public MainAbonimentNumber? MainAboniment { get; set; }

        /// <summary>
        /// Reads the nested Value and gives null when MainAboniment is missing. JsonIgnore keeps it
        /// out of serialized output.
        /// </summary>
        [JsonIgnore]
        public string? AbonementNuber => MainAboniment?.Value;

        /// <summary>
        /// Each order first yields its first football season ticket whose class is not Kid, or
        /// null. The first non-null result wins, so the order of Orders decides. For example, with
        /// orders [A without such a ticket, B holding Kid then Std passes], the result is B's Std
        /// ticket. A null Orders returns null.
        /// </summary>
        public TicketModel? GetDefaultAbon()
        {
            return Orders?.Select(o => o?.Tickets?
                .FirstOrDefault(t => t.Type == TicketType.Abon 
                                     && t.EventType == TicketEventType.Football  
                                     && t.Class != TicketClassType.Kid))?
                .FirstOrDefault(o => o is not null);
        }

        public bool ExistAbonComingMatches()
        {
            // The result is null only when Orders is null, which makes the check below return
            // false.
            List<TicketsOrderModel>? paidOrders = Orders?.FindAll(IsPaidOrder)?.ToList();

            // True when any paid order holds an active football season ticket. No match date is
            // checked here.
            return paidOrders is not null && paidOrders?.Exists(order => order?.Tickets?
                .Exists(t => t.Type == TicketType.Abon 
                             && t.EventType == TicketEventType.Football 
                             && t.Active) ?? false) == true;
        }

        public bool ExistTicketComingMatches()
        {
            // Now is read once, so every ticket is compared against the same local instant.
            DateTime timeNow = DateTime.Now;

            List<TicketsOrderModel>? paidOrders = Orders?.FindAll(IsPaidOrder)?.ToList();

            // Counts only regular tickets of type Ticket that are active. Because GetMatchDateTime
            // returns midnight, a match dated today is already earlier than now and does not
            // count. An unparseable date gives MinValue and never counts.
            return paidOrders is not null && paidOrders?.Exists(order => order?.Tickets?.Exists(
                ticket =>
                    ticket.Type == TicketType.Ticket
                    && ticket.Active
                    && ticket.GetMatchDateTime() > timeNow) ?? false) == true;
        }

        /// <summary>
        /// A null order, or any status other than Paid, gives false.
        /// </summary>
        private bool IsPaidOrder(TicketsOrderModel? ticketsOrder)
        {
            return ticketsOrder?.PaymentStatus == TicketPaymentStatus.Paid;
        }

        /// <summary>
        /// Matches the {"Value": ...} object found under MAIN_ABON_NUMBER.
        /// </summary>
        public sealed class MainAbonimentNumber
        {
            [JsonProperty("Value")]
            public string? Value { get; set; }
        }
    }
}
