/*
 * Maps an episode button state to a resource id through GetImageName. Play, Pause, Download and
 * Redownload each have their own id, and any other value gives 0.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;

namespace Meldabex.Droid.Phone.Converters
{
    public class TypeEpisodeButtonEnumToDrawableIdValueConverter : MvxValueConverter<TypeEpisodeButtonEnum, int>
    {
        protected override int Convert(TypeEpisodeButtonEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            return GetImageName(value);
        }

        private int GetImageName(TypeEpisodeButtonEnum value)
        {
            switch (value)
            {
                case TypeEpisodeButtonEnum.Play:
                    return 2131165395;
                case TypeEpisodeButtonEnum.Pause:
                    return 2131165577;
                case TypeEpisodeButtonEnum.Download:
                    return 2131165471;
                case TypeEpisodeButtonEnum.Redownload:
                    return 2131165581;
                default:
                    // 0 is not a valid Android resource id, so it marks the case where no image
                    // applies.
                    return 0;
            }

        }
    }
}
