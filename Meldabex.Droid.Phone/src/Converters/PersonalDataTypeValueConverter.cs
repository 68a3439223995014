/*
 * Parses the bound string as a PersonalDataTypes member name. Anything that does not parse,
 * including null, yields Height.
 */
using System;
using MvvmCross.Converters;
using Meldabex.Core.ViewModels.Cabinet.Settings;

namespace Meldabex.Droid.Phone.Converters
{
    public class PersonalDataTypeValueConverter : MvxValueConverter<string, PersonalDataTypes>
    {
        protected override PersonalDataTypes Convert(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Enum.TryParse(value, out PersonalDataTypes type) ? type : PersonalDataTypes.Height;
        }
    }
}
