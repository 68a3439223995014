/*
 * Turns one shop order model into display strings for an order row, and opens the order's payment
 * page in the device browser through a command.
 */
namespace Meldabex.Core.ViewModels.Cabinet.Orders
{
    using MvvmCross.Commands;
    using Xamarin.Essentials;
    using Meldabex.API.Models.Orders;
    using Meldabex.Core.Resources.Cabinet;

    public sealed class ShopOrderItemVm
    {
        private IMvxCommand _showInBrowserCommand;
        public IMvxCommand ShowInBrowserCommand => _showInBrowserCommand ?? (_showInBrowserCommand = new MvxCommand(OnShowInBrowserExecute));

        public string Title { get; set; }

        public string Track { get; set; }

        public string Status { get; set; }

        public string PaymentStatus { get; set; }

        public bool Paid { get; set; }

        public string PayUrl { get; set; }

        public string Price { get; set; }

        public ShopOrderItemVm(ShopOrderModel orderModel)
        {
            Title = CabinetResources.OrderNumber + orderModel.Id + " - " + orderModel.DateInsert;
            Track = orderModel.Track;
            Status = orderModel.Status;
            // Any value other than the exact string "N" counts as paid, including null or a
            // lowercase "n".
            Paid = orderModel.Paid != "N";
            PaymentStatus = !Paid ? CabinetResources.ToPay : CabinetResources.Paid;
            Price = orderModel.Price + " ₽";

            // PayLink is appended to a fixed host, so a null PayLink yields just the host.
            PayUrl = "https://www.shop.example" + orderModel.PayLink;
        }


        private void OnShowInBrowserExecute()
        {
            // The task from Browser.OpenAsync is not awaited, so the command returns before the
            // browser has opened.
            Browser.OpenAsync(PayUrl);
        }
    }
}
