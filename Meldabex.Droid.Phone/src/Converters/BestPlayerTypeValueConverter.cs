/*
 * Maps a best-player category enum value to the Android drawable id of its icon, for use in
 * MvvmCross bindings. The converter keeps no state, so one instance can serve many bindings.
 */
using Android.Graphics;
using MvvmCross.Converters;
using System;
using Android.Views;
using Meldabex.Core.Models;

namespace Meldabex.Droid.Phone.Converters
{
    /// <summary>
    /// The typed base class fixes the input as the category enum and the output as an int resource
    /// id. Only Convert is overridden here.
    /// </summary>
    public class BestPlayerTypeValueConverter : MvxValueConverter<BestPlayerCategoryType, int>
    {
        /// <summary>
        /// Picks the category icon; any unlisted category falls back to the goals icon.
        /// </summary>
        protected override int Convert(BestPlayerCategoryType value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case BestPlayerCategoryType.Goals:
                    return Resource.Drawable.ic_bp_gg;
                case BestPlayerCategoryType.Assists:
                    return Resource.Drawable.ic_bp_gp;
                case BestPlayerCategoryType.Defenders:
                    return Resource.Drawable.ic_bp_def;
                default:
                    return Resource.Drawable.ic_bp_gg;
            }
        }
    }
}
