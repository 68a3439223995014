/*
 * Declares a read-only TabType property and a parameterless ScrollToTop method for implementers.
 */
using Meldabex.Core.ViewModels.TabBar.Items;

namespace Meldabex.Droid.Phone.Views.TabBar;

public interface ITabFragment
{
    TabType TabType { get; }

    void ScrollToTop();
}
