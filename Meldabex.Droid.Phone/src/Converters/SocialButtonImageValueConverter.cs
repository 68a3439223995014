/*
 * Maps a SocialButtonType to a fixed resource id. Three named members each get their own id, and
 * every other value falls to the default id 2131165586.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Meldabex.Core.ViewModels.Cabinet.Profile;

namespace Meldabex.Droid.Phone.Converters
{
    public class SocialButtonImageValueConverter : MvxValueConverter<SocialButtonType, int>
    {
        protected override int Convert(SocialButtonType value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case SocialButtonType.Vkontakte:
                    return 2131165585;
                case SocialButtonType.Odnoklassniki:
                    return 2131165587;
                case SocialButtonType.Mailru:
                    return 2131165588;
                default:
                    return 2131165586;
            }
        }
    }
}
