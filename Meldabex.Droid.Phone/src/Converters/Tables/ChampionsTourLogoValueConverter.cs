/*
 * Shows the bound view only for TourStyle.ChampionsLeague and collapses it for every other style.
 * The Europe, Russia cup and Supercup logo converters follow the same pattern for their own style.
 */
using System;
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using Meldabex.API.Models;

namespace Meldabex.Droid.Phone.Converters.Tables
{
    public class ChampionsTourLogoValueConverter : MvxBaseVisibilityValueConverter<TourStyle>
    {
        protected override MvxVisibility Convert(TourStyle value, object parameter, CultureInfo culture)
        {
            if (value == TourStyle.ChampionsLeague)
            {
                return MvxVisibility.Visible;
            }

            return MvxVisibility.Collapsed;
        }
    }
}
