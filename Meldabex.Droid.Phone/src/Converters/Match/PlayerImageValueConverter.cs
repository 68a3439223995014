/*
 * Passes a non-empty image string through unchanged. For an empty one it sets a fixed resource on
 * the GlideImageView passed as parameter, if there is one, and returns null.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Meldabex.Core;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;

namespace Meldabex.Droid.Phone.Converters.Match
{
    public class PlayerImageValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value.IsNullOrEmtpy())
            {
                return value;
            }

            // The fallback image is set on the view as a side effect, because the null that is
            // returned carries no image.
            if (parameter is GlideImageView imageView)
            {
                imageView.SetImageResource(2131165453);
            }

            return null;
        }
    }
}
