/*
 * Resolves ILocalizationService from the IoC container on every call and passes it the parameter,
 * as a string, together with the bound value.
 */
using System;
using System.Globalization;
using MvvmCross;
using MvvmCross.Converters;
using Meldabex.Core.Services;

namespace Meldabex.Droid.Phone.Converters
{
    public class ResxValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string parameter becomes null through the as cast, which makes the same call
            // as the no-parameter branch.
            if (parameter != null)
            {
                return Mvx.IoCProvider.Resolve<ILocalizationService>().GetLocalizableString(parameter as string, value);
            }

            return Mvx.IoCProvider.Resolve<ILocalizationService>().GetLocalizableString((string)null, value);
        }
    }
}
