/*
 * Wraps the bound command in an MvxWrappingCommand together with the binding parameter, so the
 * target invokes the command with that fixed parameter.
 */
using System;
using System.Windows.Input;
using MvvmCross.Binding.ValueConverters;
using MvvmCross.Converters;
using Meldabex.API.Models;

namespace Meldabex.Droid.Phone.Converters
{
    public class CabinetSubcategoryCommandValueConverter : MvxValueConverter<ICommand, ICommand>
    {
        protected override ICommand Convert(ICommand value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new MvxWrappingCommand(value, parameter);
        }
    }
}
