/*
 * Shows the view whenever the SecondButtonType is anything other than NoButton, and collapses it
 * only for NoButton.
 */
using System;
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using Meldabex.Core.ViewModels.Main.Items.ClosestMatch;

namespace Meldabex.Droid.Phone.Converters.Tables
{
    public class SecondaryButtonTypeVisibilityValueConverter : MvxBaseVisibilityValueConverter<SecondButtonType>
    {
        protected override MvxVisibility Convert(SecondButtonType value, object parameter, CultureInfo culture)
        {
            if (value != SecondButtonType.NoButton)
            {
                return MvxVisibility.Visible;
            }

            return MvxVisibility.Collapsed;
        }
    }
}
