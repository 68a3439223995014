using System;
using System.Globalization;
using Android.Graphics;
using MvvmCross.Converters;
using static Meldabex.Core.ViewModels.Frames.ScoreFrame;

namespace Meldabex.Droid.Phone.Converters.Match
{
    public class TeamFontColorValueConverter : MvxValueConverter<WinType, Color>
    {
        /// <summary>
        /// The winner and a draw share one opaque dark colour; the loser gets it at alpha 0.2 × 255
        /// = 51. Without a bool parameter only a draw stays opaque.
        /// </summary>
        protected override Color Convert(WinType value, Type targetType, object parameter, CultureInfo culture)
        {
            // parameter == true, значит наша команда дома, для нее будет указанны цвета из ветки под условием
            //  в противном случае значит наша команда в гостях и цвета должны быть действительны для нее.
            if (parameter is bool team && 
                (team && value == WinType.First ||
                !team && value == WinType.Second))
            {
                return new Color(47, 47, 60);
            }
            else if (value == WinType.Nobody)
            {
                return new Color(47, 47, 60);
            }
            else // если проиграли - полупрозрачный цвет
            {
                return new Color(47, 47, 60, (int)(0.2F * 255));
            }
        }
    }
}
