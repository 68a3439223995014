/*
 * Returns three hard-coded shop orders after a cancellable 900 ms pause, to satisfy IShopService.
 * Each call builds a new dictionary and new order objects, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models.Orders;

namespace Meldabex.API.Services.Fakes
{
    public class ShopFakeService : IShopService
    {
        public async Task<Dictionary<string, ShopOrderModel>> GetOrders(CancellationToken cancellationToken)
        {
            // This delay is given the token. Cancelling during the wait makes the awaited task
            // throw, and then no dictionary is returned.
            await Task.Delay(900, cancellationToken);

            // The keys are built by string concatenation, so "Order" + 0 gives "Order0", and the
            // keys run "Order0" to "Order2". Each Id is the same number as text ("0" to "2").
            // DateInsert uses DateTime.ToString(), which formats with the current culture, so the
            // exact text depends on the machine's settings. Paid holds the strings "Y" or "N", not
            // a bool.
            return new Dictionary<string, ShopOrderModel>
            {
                { "Order" + 0, new ShopOrderModel {
                    Id = 0.ToString(),
                    DateInsert = new DateTime(1, 1, 1).ToString(),
                    Price = "2000.00",
                    PriceDelivery = "200.00",
                    Paid = "N",
                    Track = "1234567",
                    Status = "Отгрузка",
                    Cancelled = false,
                    PaySystem = "Наличными курьеру",
                    Delivery = "Курьерская служба DPD",
                    PayLink = "" }
                },

                { "Order" + 1, new ShopOrderModel {
                    Id = 1.ToString(),
                    DateInsert = new DateTime(2, 2, 2).ToString(),
                    Price = "5000.00",
                    PriceDelivery = "0.00",
                    Paid = "Y",
                    Track = "2345678",
                    Status = "Отгрузка",
                    Cancelled = false,
                    PaySystem = "Наличными курьеру",
                    Delivery = "Курьерская служба DPD",
                    PayLink = "" }
                },

                { "Order" + 2, new ShopOrderModel {
                    Id = 2.ToString(),
                    DateInsert = new DateTime(3, 3, 3).ToString(),
                    Price = "7000.00",
                    PriceDelivery = "0.00",
                    Paid = "Y",
                    Track = "3456789",
                    Status = "Отгрузка",
                    Cancelled = false,
                    PaySystem = "Наличными курьеру",
                    Delivery = "Курьерская служба DPD",
                    PayLink = "" }
                }
            };
        }
    }
}
