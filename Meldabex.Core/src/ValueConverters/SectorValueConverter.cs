using System;
using System.Globalization;
using MvvmCross.Converters;
using MvvmCross.UI;
using Meldabex.API.Models.Orders;
using Meldabex.Core.Resources.Cabinet;

namespace Meldabex.Core.ValueConverters
{
    // Типы билетов могут быть отправлены в виде иной строки, в зависимсоти от типа мероприятия
    public class SectorValueConverter : MvxValueConverter<TicketEventType, string>
    {
        protected override string Convert(TicketEventType value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only Single maps to the tribune label; every other ticket type gets the sector
            // label.
            return value == TicketEventType.Single ? CabinetResources.Tribune : CabinetResources.Sector;
        }
    }
}
