/*
 * Picks a news item background from the app's color resources. A non-empty string gives color_20
 * and a null or empty one gives color_1.
 */
using System;
using Android.App;
using Android.Graphics;
using AndroidX.Core.Content;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Platforms.Android;

namespace Meldabex.Droid.Phone.Converters
{
    public class NewsBackgroundValueConverter : MvxValueConverter<string, Color>
    {
        /// <summary>
        /// Resolved from the IoC container on every access, so each conversion uses whichever
        /// activity is on top at that moment.
        /// </summary>
        protected Activity CurrentActivity
        {
            get
            {
                return Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            }
        }

        protected override Color Convert(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!value.IsNullOrEmpty())
            {
                // ContextCompat.GetColor returns a packed ARGB int, which is wrapped here into a
                // Color.
                return new Color(ContextCompat.GetColor(CurrentActivity, Resource.Color.color_20));
            }

            return new Color(ContextCompat.GetColor(CurrentActivity, Resource.Color.color_1));
        }
    }
}
