/*
 * Works out whether the ticket type is TicketType.Ticket, may invert that result through a string
 * parameter, and passes the final result to the ToVisibility extension.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;
using Meldabex.API.Models.Orders;
using Meldabex.Droid.Phone.Base.Extentions;

namespace Meldabex.Droid.Phone.Converters
{
    public class TicketTypeVisibilityValueConverter : MvxValueConverter<TicketType, ViewStates>
    {
        protected override ViewStates Convert(TicketType value, Type targetType, object parameter, CultureInfo culture)
        {
            var isReverse = false;
            var isTicket = value == TicketType.Ticket;

            // Only a string that bool.TryParse accepts, such as "True" or "false", can set the
            // flag; any other parameter leaves it false. For example, a non-Ticket type with
            // "true" ends up true.
            if (parameter is string s && bool.TryParse(s, out var reverse))
            {
                isReverse = reverse;
            }

            if (isReverse)
            {
                isTicket = !isTicket;
            }

            return isTicket.ToVisibility();
        }
    }
}
