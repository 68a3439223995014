/*
 * Returns CabinetResources.Paid when the flag is true and CabinetResources.ToPay when it is false,
 * reading the resource property on each conversion.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Meldabex.Core.Resources.Cabinet;

namespace Meldabex.Droid.Phone.Converters
{
    public class TicketPaidTextValueConverter : MvxValueConverter<bool, string>
    {
        protected override string Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return !value ? CabinetResources.ToPay : CabinetResources.Paid;
        }
    }
}
