/*
 * Returns resource id 2131165781 for false and 2131165783 for true, chosen by the bound flag each
 * time the binding updates.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters.Tables
{
    public class TeamLogoCircleValueConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value)
            {
                return 2131165781;
            }

            return 2131165783;
        }
    }
}
