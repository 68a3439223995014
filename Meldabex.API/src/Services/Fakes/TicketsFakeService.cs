/*
 * Supplies hard-coded ticket data after a 900 ms pause, to satisfy ITicketsService. GetTicketsAuth
 * returns null once its wait ends. GetOrders builds a new TicketsOrdersModel on every call: one
 * MainAboniment value and six orders holding 22 tickets in all. No state is shared between the two
 * methods or between calls, so their order does not matter. Every field is a fixed literal, and
 * nothing is computed from other fields.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;
using Meldabex.API.Models.Orders;

namespace Meldabex.API.Services.Fakes
{
    /// <summary>
    /// Has no fields or constructor, so any number of instances behave the same and nothing needs
    /// setting up before a call.
    /// </summary>
    public class TicketsFakeService : ITicketsService
    {
        /// <summary>
        /// Takes no token, so this wait cannot be cancelled. After 900 ms the task completes with
        /// null rather than a TicketsAuth instance, so a caller that reads members of the result
        /// without a null check will fail.
        /// </summary>
        public async Task<TicketsAuth> GetTicketsAuth()
        {
            // This delay has no token, unlike the one in GetOrders.
            await Task.Delay(900);

            // Null is the only result this method ever produces. It does not throw, so callers see
            // a completed task whose value is null.
            return null;
        }

        /// <summary>
        /// Waits 900 ms and then builds the whole model inline. The token is used only by the
        /// delay. After the delay has finished, cancelling has no effect, because building the
        /// literals involves no further awaits. Each call allocates new lists, so a caller may add
        /// to or remove from them without affecting later calls.
        /// </summary>
        public async Task<TicketsOrdersModel> GetOrders(CancellationToken cancellationToken)
        {
            // If the token is cancelled during the wait, the awaited delay throws and the method
            // ends with that exception instead of a model.
            await Task.Delay(900, cancellationToken);

            // MainAboniment is a nested MainAbonimentNumber holding a single string Value that is
            // not derived from any order. Orders holds six TicketsOrderModel entries. All six
            // share OrderNum "277916", so code that keys orders by OrderNum would see them
            // collide. Barcode, by contrast, is distinct across all 22 tickets. PaymentStatus
            // alternates across the six orders as Paid, NoPaid, NoPaid, Paid, NoPaid, Paid.
            return new TicketsOrdersModel
            {
                MainAboniment = new TicketsOrdersModel.MainAbonimentNumber
                {
                    Value = "2019-2010-3753"
                },
                Orders = new System.Collections.Generic.List<TicketsOrderModel>
                {
                    new TicketsOrderModel
                    {
                        // OrderPrice is a fixed string, not the sum of the ticket prices. This
                        // order has six tickets at "1000.00" each, which would total 6000.00, yet
                        // OrderPrice is "1000.00". The same holds for the other orders, whose
                        // totals would be 6000.00, 4000.00, 4000.00, 1000.00 and 1000.00. Date,
                        // OrderNum and OrderPrice are the same in every order. PaymentStatus and
                        // the ticket list are the only order-level fields that differ.
                        OrderNum = "277916",
                        Date = "05.06.2017",
                        OrderPrice = "1000.00",
                        PaymentStatus = TicketPaymentStatus.Paid,
                        Tickets = new System.Collections.Generic.List<TicketModel>
                        {
                            new TicketModel
                            {
                                // The first order's six tickets come in pairs by Type: Ticket,
                                // Abon and Parking, two each. Within each pair, Class and
                                // EventType alternate between Kid with Football and Std with
                                // Basketball. Only this order varies Block ("C203" for the first
                                // two, "1" after) and Row ("23" for the first three, "2" after).
                                // Champ switches between a short and a repeated long text.
                                // Reserved, Row and Seat are strings, not bool or numbers. Match
                                // and MatchDate carry the same date text, but MatchCompetitors
                                // names a different pair, so the two match fields are set
                                // independently.
                                Barcode = "ABC-abc-1234",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "C203",
                                Champ = "Чемпионат Чемпионат Чемпионат Чемпионат",
                                Class = TicketClassType.Kid,
                                EventType = TicketEventType.Football,
                                Reserved = "False",
                                Sector = "A",
                                Row = "23",
                                Type = TicketType.Ticket,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            },
                            new TicketModel
                            {
                                Barcode = "ABC-abc-12345",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "C203",
                                Champ = "Чемпионат",
                                Class = TicketClassType.Std,
                                EventType = TicketEventType.Basketball,
                                Reserved = "False",
                                Sector = "A",
                                Row = "23",
                                Type = TicketType.Ticket,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            },
                            new TicketModel
                            {
                                Barcode = "ABC-abc-12346",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат",
                                Class = TicketClassType.Kid,
                                EventType = TicketEventType.Football,
                                Reserved = "False",
                                Sector = "A",
                                Row = "23",
                                Type = TicketType.Abon,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            },
                            new TicketModel
                            {
                                Barcode = "ABC-abc-12347",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат Чемпионат Чемпионат Чемпионат",
                                Class = TicketClassType.Std,
                                EventType = TicketEventType.Basketball,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Abon,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            },
                            new TicketModel
                            {
                                Barcode = "ABC-abc-12348",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат",
                                Class = TicketClassType.Kid,
                                EventType = TicketEventType.Football,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Parking,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            },
                            new TicketModel
                            {
                                Barcode = "ABC-abc-12349",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат Чемпионат Чемпионат Чемпионат",
                                Class = TicketClassType.Std,
                                EventType = TicketEventType.Basketball,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Parking,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            }
                        }
                    },
                    new TicketsOrderModel
                    {
                        OrderNum = "277916",
                        Date = "05.06.2017",
                        OrderPrice = "1000.00",
                        PaymentStatus = TicketPaymentStatus.NoPaid,
                        Tickets = new System.Collections.Generic.List<TicketModel>
                        {
                            new TicketModel
                            {
                                // The second order mirrors the first one's Type and Class pattern:
                                // six tickets, two each of Ticket, Abon and Parking, alternating
                                // Kid/Football with Std/Basketball. Here Block is "1" and Row is
                                // "2" for every ticket. The barcodes differ from the first order's
                                // only by a leading digit, 2 through 7 on the same "ABC-abc-1234"
                                // text. This order is NoPaid.
                                Barcode = "2ABC-abc-1234",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат Чемпионат Чемпионат Чемпионат",
                                Class = TicketClassType.Kid,
                                EventType = TicketEventType.Football,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Ticket,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            },
                            new TicketModel
                            {
                                Barcode = "3ABC-abc-1234",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат",
                                Class = TicketClassType.Std,
                                EventType = TicketEventType.Basketball,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Ticket,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            },
                            new TicketModel
                            {
                                Barcode = "4ABC-abc-1234",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат",
                                Class = TicketClassType.Kid,
                                EventType = TicketEventType.Football,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Abon,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            },
                            new TicketModel
                            {
                                Barcode = "5ABC-abc-1234",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат Чемпионат Чемпионат Чемпионат",
                                Class = TicketClassType.Std,
                                EventType = TicketEventType.Basketball,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Abon,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            },
                            new TicketModel
                            {
                                Barcode = "6ABC-abc-1234",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат",
                                Class = TicketClassType.Kid,
                                EventType = TicketEventType.Football,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Parking,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            },
                            new TicketModel
                            {
                                Barcode = "7ABC-abc-1234",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат Чемпионат Чемпионат Чемпионат",
                                Class = TicketClassType.Std,
                                EventType = TicketEventType.Basketball,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Parking,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            }
                        }
                    },

                    new TicketsOrderModel
                    {
                        OrderNum = "277916",
                        Date = "05.06.2017",
                        OrderPrice = "1000.00",
                        PaymentStatus = TicketPaymentStatus.NoPaid,
                        Tickets = new System.Collections.Generic.List<TicketModel>
                        {
                            new TicketModel
                            {
                                // The third order has four tickets, in the Type order Ticket,
                                // Abon, Parking, Parking. The first three are Kid/Football and
                                // only the last is Std/Basketball, which breaks the strict
                                // alternation of the first two orders. Barcodes use the leading
                                // digits 8, 9 and 0 and then switch to the trailing-digit form
                                // "ABC-abc-12340". A prefix and a suffix can both be added to the
                                // same text, so a new barcode must be checked against the whole
                                // list to stay distinct. The order is NoPaid.
                                Barcode = "8ABC-abc-1234",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат Чемпионат Чемпионат Чемпионат",
                                Class = TicketClassType.Kid,
                                EventType = TicketEventType.Football,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Ticket,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            },
                            new TicketModel
                            {
                                Barcode = "9ABC-abc-1234",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат",
                                Class = TicketClassType.Kid,
                                EventType = TicketEventType.Football,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Abon,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            },
                            new TicketModel
                            {
                                Barcode = "0ABC-abc-1234",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат",
                                Class = TicketClassType.Kid,
                                EventType = TicketEventType.Football,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Parking,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            },
                            new TicketModel
                            {
                                Barcode = "ABC-abc-12340",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат Чемпионат Чемпионат Чемпионат",
                                Class = TicketClassType.Std,
                                EventType = TicketEventType.Basketball,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Parking,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            }
                        },
                    },

                    new TicketsOrderModel
                    {
                        OrderNum = "277916",
                        Date = "05.06.2017",
                        OrderPrice = "1000.00",
                        PaymentStatus = TicketPaymentStatus.Paid,
                        Tickets = new System.Collections.Generic.List<TicketModel>
                        {
                            new TicketModel
                            {
                                // The fourth order repeats the third one's layout: four tickets,
                                // Ticket, Abon and two Parking, the first three Kid/Football and
                                // the last Std/Basketball. It differs in being Paid. Its barcodes
                                // run "ABC-abc-12341" to "ABC-abc-12344", continuing the
                                // trailing-digit sequence begun in the previous order. Having the
                                // same ticket layout under both payment statuses lets a consumer's
                                // Paid and NoPaid handling be compared on identical tickets.
                                Barcode = "ABC-abc-12341",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат Чемпионат Чемпионат Чемпионат",
                                Class = TicketClassType.Kid,
                                EventType = TicketEventType.Football,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Ticket,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            },
                            new TicketModel
                            {
                                Barcode = "ABC-abc-12342",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат",
                                Class = TicketClassType.Kid,
                                EventType = TicketEventType.Football,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Abon,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            },
                            new TicketModel
                            {
                                Barcode = "ABC-abc-12343",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат",
                                Class = TicketClassType.Kid,
                                EventType = TicketEventType.Football,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Parking,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            },
                            new TicketModel
                            {
                                Barcode = "ABC-abc-12344",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат Чемпионат Чемпионат Чемпионат",
                                Class = TicketClassType.Std,
                                EventType = TicketEventType.Basketball,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Parking,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            }
                        },
                    },

                    new TicketsOrderModel
                    {
                        OrderNum = "277916",
                        Date = "05.06.2017",
                        OrderPrice = "1000.00",
                        PaymentStatus = TicketPaymentStatus.NoPaid,
                        Tickets = new System.Collections.Generic.List<TicketModel>
                        {
                            new TicketModel
                            {
                                // The fifth order holds one ticket: a Parking, Kid/Football entry.
                                // This gives a case where a per-order ticket count of one has to
                                // be handled. Its barcode "ABC-abc-123444" extends "ABC-abc-12344"
                                // by one more digit, so code that matches barcodes by prefix would
                                // treat these two as related, while exact comparison keeps them
                                // apart. The order is NoPaid.
                                Barcode = "ABC-abc-123444",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат",
                                Class = TicketClassType.Kid,
                                EventType = TicketEventType.Football,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Parking,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            },
                        },
                    },

                    new TicketsOrderModel
                    {
                        OrderNum = "277916",
                        Date = "05.06.2017",
                        OrderPrice = "1000.00",
                        PaymentStatus = TicketPaymentStatus.Paid,
                        Tickets = new System.Collections.Generic.List<TicketModel>
                        {
                            new TicketModel
                            {
                                // The sixth order matches the fifth field for field except for its
                                // barcode and PaymentStatus Paid. Its barcode, "ABC-abc-1234444",
                                // adds yet another "4", so "ABC-abc-1234", "ABC-abc-12344",
                                // "ABC-abc-123444" and this one each begin with the one before.
                                // Only an exact string comparison tells all four apart.
                                Barcode = "ABC-abc-1234444",
                                Match = "Спартак — Комета, 25.12.2017",
                                Name = "Гостевой",
                                Price = "1000.00",
                                Block = "1",
                                Champ = "Чемпионат",
                                Class = TicketClassType.Kid,
                                EventType = TicketEventType.Football,
                                Reserved = "False",
                                Sector = "A",
                                Row = "2",
                                Type = TicketType.Parking,
                                Seat = "10",
                                MatchCompetitors = "Комета - Краснодар",
                                MatchDate = "25.12.2017",
                            },
                        },
                    }
                }
            };
        }
    }
}
