/*
 * Picks the keyboard type for a profile field from its label. A label equal to
 * CabinetResources.Index gets numeric input; any other label gets text input with capitalized
 * words.
 */
using System;
using Android.Text;
using MvvmCross.Converters;
using Meldabex.Core.Resources.Cabinet;

namespace Meldabex.Droid.Phone.Converters
{
    public class EditProfileInputTypeValueConverter : MvxValueConverter<string, InputTypes>
    {
        protected override InputTypes Convert(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == CabinetResources.Index)
            {
                return InputTypes.ClassNumber;
            }

            return InputTypes.ClassText | InputTypes.TextFlagCapWords;
        }
    }
}
