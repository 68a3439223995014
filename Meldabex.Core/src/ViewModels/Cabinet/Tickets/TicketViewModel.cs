/*
 * Turns a TicketModel into a bindable list item. The base constructor derives a display name,
 * price text and visibility flags, and DataInit later attaches a DownloadModel whose link opens in
 * the browser. DataInit reads Paid, which the constructor does not assign, so Paid must be set
 * between construction and DataInit for any download link to appear.
 */
using System;
using System.Collections.Generic;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using Acr.UserDialogs;
using Meldabex.API.Models;
using Meldabex.API.Models.Orders;
using Meldabex.API.Services;
using Meldabex.Core.Resources.Cabinet;

namespace Meldabex.Core.ViewModels.Cabinet.Tickets
{
    public class TicketBaseItemVm : MvxViewModel
    {
        public IMvxCommand ShowBarcodesCommand { get; set; }

        public string Match { get; set; }

        public string Name { get; set; }

        public string Price { get; set; }

        public TicketEventType EventType { get; set; }

        /// <summary>
        /// Basketball and Vip get their own labels; Football and any other value use the football
        /// label.
        /// </summary>
        public string EventTypeText
        {
            get
            {
                switch ( EventType )
                {
                    case TicketEventType.Basketball:
                        return CabinetResources.Basketball;
                    case TicketEventType.Vip:
                        return CabinetResources.Vip;
                    case TicketEventType.Football:
                    default:
                        return CabinetResources.Football;
                }
            }
        }

        /// <summary>
        /// Only Subscription changes the label. Ticket, Parking and any other type use the ticket
        /// barcode text, upper-cased.
        /// </summary>
        public string BarcodeButtonText
        {
            get
            {
                switch ( Type )
                {
                    case TicketType.Ticket:
                    case TicketType.Parking:
                    default:
                        return CabinetResources.ShowTicketBarcode.ToUpper();
                    case TicketType.Subscription:
                        return CabinetResources.ShowSubscriptionBarcode.ToUpper();
                }
            }
        }

        public bool Kid { get; set; }

        public string Barcode { get; set; }

        public TicketType Type { get; set; }

        public bool Paid { get; set; }

        /// <summary>
        /// Because the constructor turns a missing price into an empty string, an item with no
        /// price never gets a download view, even when paid and active.
        /// </summary>
        public bool DownloadView => Paid && Active && !String.IsNullOrEmpty( Price );

        public DownloadModel DownloadModel { get; set; }

        /// <summary>
        /// Parking items never report a visible barcode, even when paid and active.
        /// </summary>
        public bool ShowBarcode => Paid && Type != TicketType.Parking && Active;

        public bool Active { get; set; }

        public bool LimitedView { get; set; }

        public TicketBaseItemVm( TicketModel ticket )
        {
            Match = ticket.Match;
            Name = GetName( ticket );
            // A price of "1500" becomes "1500 ₽". A null or empty price stays empty instead of
            // showing a bare currency sign.
            Price = String.IsNullOrEmpty( ticket.Price ) ? String.Empty : ticket.Price + " ₽";
            EventType = ticket.EventType;
            Kid = ticket.Class == TicketClassType.Child;
            Type = ticket.Type;
            Barcode = ticket.Barcode;
            Active = ticket.Active;
            LimitedView = ticket.LimitedView;
        }

        /// <summary>
        /// Parking names always get the parking label in front, even when ticket.Name is empty.
        /// Otherwise a non-empty Name is used as is, and only without one is the name assembled
        /// from seat parts.
        /// </summary>
        private string GetName( TicketModel ticket )
        {
            if ( ticket.Type == TicketType.Parking )
            {
                return $"{CabinetResources.ParkingName} {ticket.Name}";
            }

            if ( !String.IsNullOrEmpty( ticket.Name ) )
            {
                return ticket.Name;
            }

            // Each non-empty part adds its label and value in sector, block, row, seat order,
            // joined by single spaces. For example, sector 12 and seat 5 give the sector label,
            // 12, the seat label and 5. With no parts at all, the name is an empty string.
            List<string> nameParts = new List<string>();

            if ( !String.IsNullOrEmpty( ticket.Sector ) )
            {
                nameParts.Add( $"{CabinetResources.Sector} {ticket.Sector}" );
            }

            if ( !String.IsNullOrEmpty( ticket.Block ) )
            {
                nameParts.Add( $"{CabinetResources.Block} {ticket.Block}" );
            }

            if ( !String.IsNullOrEmpty( ticket.Row ) )
            {
                nameParts.Add( $"{CabinetResources.Row} {ticket.Row}" );
            }

            if ( !String.IsNullOrEmpty( ticket.Seat ) )
            {
                nameParts.Add( $"{CabinetResources.Seat} {ticket.Seat}" );
            }

            return String.Join( " ", nameParts.ToArray() );
        }

        public void DataInit( TicketsOrderModel orderModel, TicketModel ticket )
        {
            // Reserved is compared with the exact string "True", so any other value takes the else
            // branch. A paid reservation gets a link built from the order number alone, with no
            // barcode.
            if ( ticket.Reserved == "True")
            {
                if ( Paid )
                {
                    DownloadModel = new DownloadModel
                    {
                        Link = $"https://tickets.example/local/no_overload/external/pdf.php?ORDER_ID={orderModel.OrderNum}&eca_code=",
                        Title = CabinetResources.DownloadReservation
                    };
                }
            }
            else
            {
                if ( Paid )
                {
                    DownloadModelInit( orderModel, ticket );
                }
            }
        }

        /// <summary>
        /// Picks link and title by Type. Subscription and ticket pass ticket.Barcode, while parking
        /// passes ticket.QRCode instead. Any other type leaves DownloadModel unchanged.
        /// </summary>
        private void DownloadModelInit( TicketsOrderModel orderModel, TicketModel ticket )
        {
            if ( Type == TicketType.Subscription )
            {
                DownloadModel = new DownloadModel
                {
                    Link = $"https://tickets.example/local/no_overload/external/pdf.php?ORDER_ID={orderModel.OrderNum}&BARCODE={ticket.Barcode}&eca_code=",
                    Title = CabinetResources.DownloadSubscription
                };

                return;
            }

            if ( Type == TicketType.Parking )
            {
                DownloadModel = new DownloadModel
                {
                    Link = $"https://tickets.example/local/no_overload/external/pdf.php?ORDER_ID={orderModel.OrderNum}&BARCODE={ticket.QRCode}&eca_code=",
                    Title = CabinetResources.DownloadParkingPass
                };

                return;
            }

            if ( Type == TicketType.Ticket )
            {
                DownloadModel = new DownloadModel
                {
                    Link = $"https://tickets.example/local/no_overload/external/pdf.php?ORDER_ID={orderModel.OrderNum}&BARCODE={ticket.Barcode}&eca_code=",
                    Title = CabinetResources.DownloadTicket
                };
            }
        }
    }

    public class DownloadModel
    {
        private IMvxCommand _openLinkCommand;

        public string Link { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        public IMvxCommand OpenLinkCommand => _openLinkCommand ?? (_openLinkCommand = new MvxCommand( OnOpenLinkExecute ));

        /// <summary>
        /// Resolves the ticket service at call time, fetches an auth code and appends its Code to
        /// Link, which ends with an empty parameter awaiting it. A null result opens nothing. Every
        /// exception is caught here, so none escapes this async void handler.
        /// </summary>
        private async void OnOpenLinkExecute()
        {
            try
            {
                var code = await Mvx.Resolve<ITicketsService>().GetTicketsAuth();
                if( code != null )
                    await Xamarin.Essentials.Browser.OpenAsync( Link + code.Code );
            }
            catch(ConnectionBase.Exceptions.ConnectionException)
            {
            }
            catch( Exception )
            {
            }
        }
    }
}
