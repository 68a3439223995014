/*
 * Disposable view pager adapter taking an items source, a click command and an item template id.
 * It maps a data context to a position and a position to its raw item.
 */
using System;
using System.Collections;
using System.Windows.Input;

namespace Meldabex.Droid.Phone.Base.Controls.BindableViewPager {
    public interface IMvxViewPagerAdapter : IDisposable
    {
        IEnumerable ItemsSource { get; set; }

        ICommand ItemClick { get; set; }

        int ItemTemplateId { get; set; }

        int GetItemVMPosition(object dataContext);

        object GetRawItem(int position);
    }
}
