/*
 * Projects each group item's Tab into a sequence of tab titles, and returns an empty array for a
 * null list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MvvmCross.Converters;
using Meldabex.Core.ViewModels.Tables.Items;

namespace Meldabex.Droid.Phone.Converters
{
    public class TTGroupItemsToTabsTitleConverter : MvxValueConverter<IList<TTGroupItemVm>, IEnumerable<string>>
    {
        protected override IEnumerable<string> Convert(IList<TTGroupItemVm> value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return new string[] { };
            }

            // Select is deferred, so the titles are read from the list when the binding enumerates
            // them and not at conversion time.
            return value.Select(i => i.Tab);
        }
    }
}
