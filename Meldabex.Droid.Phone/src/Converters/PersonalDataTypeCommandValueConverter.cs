/*
 * Parses the binding parameter's string form as a PersonalDataTypes member, falling back to
 * Height, and wraps the bound command with it. A null parameter throws at ToString.
 */
using System;
using System.Windows.Input;
using MvvmCross.Binding.ValueConverters;
using MvvmCross.Converters;
using Meldabex.Core.ViewModels.Cabinet.Settings;

namespace Meldabex.Droid.Phone.Converters
{
    public class PersonalDataTypeCommandValueConverter : MvxValueConverter<ICommand, ICommand>
    {
        protected override ICommand Convert(ICommand value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var result = Enum.TryParse(parameter.ToString(), out PersonalDataTypes type) ? type : PersonalDataTypes.Height;

            return new MvxWrappingCommand(value, result);
        }
    }
}
