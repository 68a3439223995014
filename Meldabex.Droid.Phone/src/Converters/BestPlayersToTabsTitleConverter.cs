/*
 * Projects each best-player category to its Tab string, keeping list order, so a binding gets one
 * title per category.
 */
using Android.Graphics;
using MvvmCross.Converters;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldabex.Core.ViewModels.Main.Frames.BestPlayers;

namespace Meldabex.Droid.Phone.Converters
{
    public class BestPlayersToTabsTitleConverter : MvxValueConverter<List<BestPlayerCategory>, IEnumerable<string>>
    {
        /// <summary>
        /// Select is deferred, so Tab values are read only when the binding enumerates the result.
        /// </summary>
        protected override IEnumerable<string> Convert(List<BestPlayerCategory> value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null list yields an empty sequence rather than null.
            return value?.Select(i => i.Tab) ?? new string[0];
        }
    }
}
