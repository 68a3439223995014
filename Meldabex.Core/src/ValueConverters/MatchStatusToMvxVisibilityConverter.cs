using MvvmCross.Converters;
using MvvmCross.UI;
using System;
using System.Globalization;
using System.Linq;
using Meldabex.API.Models;

namespace Meldabex.Core.ValueConverters
{
    /// <summary>
    /// MatchStatus to MvxVisibility converter.
    /// parameter could be the MatchStatus or array of the MatchStatus
    /// <para></para>
    /// if parameter is null, uses value to match
    /// </summary>
    public class MatchStatusToMvxVisibilityConverter : MvxValueConverter<MatchStatus, MvxVisibility>
    {
        protected override MvxVisibility Convert(MatchStatus value, Type targetType, object parameter, CultureInfo culture)
        {

            // A non-null parameter overrides the default rule; anything that is not an array is
            // cast to MatchStatus.
            if (parameter != null)
            {
                if (parameter is MatchStatus[] state)
                {
                    return state.Contains(value) ? MvxVisibility.Visible : MvxVisibility.Collapsed;
                }
                else
                {
                    // A parameter of another type throws InvalidCastException here.
                    return value == (MatchStatus)parameter ? MvxVisibility.Visible : MvxVisibility.Collapsed;
                }
            }
            else
            {
                // With no parameter, only Open is visible.
                switch (value)
                {
                    case MatchStatus.Open:
                        return MvxVisibility.Visible;
                    default:
                        return MvxVisibility.Collapsed;
                }
            }
        }
    }
}
