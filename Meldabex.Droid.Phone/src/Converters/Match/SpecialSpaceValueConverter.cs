/*
 * Shows the bound view for any tour style other than TourStyle.Default and collapses it for
 * Default. Every other TourStyle member therefore makes the view visible.
 */
using System;
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using Meldabex.API.Models;

namespace Meldabex.Droid.Phone.Converters.Match
{
    public class SpecialSpaceValueConverter : MvxBaseVisibilityValueConverter<TourStyle>
    {
        protected override MvxVisibility Convert(TourStyle value, object parameter, CultureInfo culture)
        {
            if (value != TourStyle.Default)
            {
                return MvxVisibility.Visible;
            }

            return MvxVisibility.Collapsed;
        }
    }
}
