/*
 * Chooses a tab icon resource id from the TabType passed as parameter and from whether that tab is
 * selected. Each case holds a pair of ids, with the unselected id first.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Meldabex.Core.ViewModels.TabBar.Items;

namespace Meldabex.Droid.Phone.Converters
{
    public class TabBarItemValueConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool selected, Type targetType, object parameter, CultureInfo culture)
        {
            // A parameter that is not a TabType, or a TabType member with no case, falls through
            // to -1. For example, Buy selected gives 2131165604 and Buy unselected gives
            // 2131165603.
            if (parameter is TabType tabType)
            {
                switch (tabType)
                {
                    case TabType.Main:
                        return !selected ? 2131165595 : 2131165596;
                    case TabType.Matches:
                        return !selected ? 2131165597 : 2131165598;
                    case TabType.Buy:
                        return !selected ? 2131165603 : 2131165604;
                    case TabType.Media:
                        return !selected ? 2131165605 : 2131165606;
                    case TabType.Cabinet:
                        return !selected ? 2131165601 : 2131165602;
                    case TabType.More:
                        return !selected ? 2131165599 : 2131165600;
                }
            }
            return -1;
        }
    }
}
