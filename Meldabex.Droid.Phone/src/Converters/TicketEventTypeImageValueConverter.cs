/*
 * Returns a drawable reference string for the event type. Match and GameBasket each map to a named
 * @drawable entry, and every other value returns "@null", the Android reference for no drawable.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Meldabex.API.Models.Orders;

namespace Meldabex.Droid.Phone.Converters
{
    public class TicketEventTypeImageValueConverter : MvxValueConverter<TicketEventType, string>
    {
        protected override string Convert(TicketEventType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case TicketEventType.Match:
                    return "@drawable/ic_football";
                case TicketEventType.GameBasket:
                    return "@drawable/ic_basketball";
                default:
                    return "@null";
            }
        }
    }
}
