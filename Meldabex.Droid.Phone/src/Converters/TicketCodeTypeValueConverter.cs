/*
 * Labels a ticket's code. TicketType.Ticket gives CabinetResources.TicketCode, and every other
 * ticket type gives CabinetResources.SubscriptionNumber.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Meldabex.API.Models.Orders;
using Meldabex.Core.Resources.Cabinet;

namespace Meldabex.Droid.Phone.Converters
{
    public class TicketCodeTypeValueConverter : MvxValueConverter<TicketType, string>
    {
        protected override string Convert(TicketType value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != TicketType.Ticket ? CabinetResources.SubscriptionNumber : CabinetResources.TicketCode;
        }
    }
}
