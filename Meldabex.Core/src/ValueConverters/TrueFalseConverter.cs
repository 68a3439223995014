/*
 * Maps a bound bool to one of two arbitrary objects supplied by a TrueFalseParameter, so a binding
 * picks a value for each state.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Meldabex.Core.ValueConverters
{
    public class TrueFalseConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // With a null or any other kind of parameter the result is null.
            if (!(parameter is TrueFalseParameter param))
                return null;

            return value ? param.True : param.False;
        }
    }

    public class TrueFalseParameter
    {
        public object True { get; set; }

        public object False { get; set; }
    }
}
