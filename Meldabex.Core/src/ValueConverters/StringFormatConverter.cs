using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Meldabex.Core.ValueConverters
{
    public class StringFormatConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null stays null instead of turning into an empty string.
            if (value == null)
                return null;

            if (parameter is StringFormatParameter prm)
            {
                // A null result from the delegate falls back to "{0}", which prints the value
                // alone.
                return string.Format(prm.StringFormat(value) ?? "{0}", value)
                    .TrimStart()
                    .TrimEnd();
            }

            try
            {
                // A bad format string throws FormatException and falls through to the plain text
                // of the value.
                return string.Format(parameter?.ToString() ?? "{0}", value).Trim();
            }
            catch
            {
                return value.ToString().Trim();
            }
        }

        /// <summary>
        /// Tries date, then number parsing; the number keeps only its digits, minus sign and the
        /// current culture's decimal separator, so "-1 234,5" becomes -1234.5 as a double where the
        /// comma is that separator, and int and decimal are reached only when the double parse fails.
        /// </summary>
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var str = value.ToString();
            if (DateTimeOffset.TryParse(str, out var result))
            {
                return result;
            }

            var number = System.Text.RegularExpressions.Regex.Replace(str, $@"[^\d\-{System.Text.RegularExpressions.Regex.Escape(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)}]+", "");
            double doubleResult = 0;
            if (double.TryParse(number, out doubleResult))
            {
                return doubleResult;
            }

            decimal decimalResult = default;
            if (decimal.TryParse(number, out decimalResult))
            {
                return decimalResult;
            }

            int intResult = 0;
            if (int.TryParse(number, out intResult))
            {
                return intResult;
            }

            return base.ConvertBack(value, targetType, parameter, culture);
        }
    }

    public class StringFormatParameter
    {
        public Func<object, string> StringFormat { get; set; }
    }
}
