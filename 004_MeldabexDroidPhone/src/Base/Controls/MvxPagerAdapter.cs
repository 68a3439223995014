using System;
using System.Collections;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using AndroidX.Fragment.App;
using MvvmCross.Binding.BindingContext;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;

namespace Meldabex.Droid.Phone.Base.Controls
{
    /// <summary>
    /// Pager adapter over a list of view models (ItemsSource), for a pager inside a fragment
    /// (pages go to its child fragment manager). TemplateSelector picks the layout of the page at
    /// a position, ItemTemplateId is the layout when there is no selector, and TuneFragment
    /// adjusts a page fragment once its view exists.
    /// </summary>
    public partial class MvxPagerAdapter : IMvxViewPagerAdapter
    {
        public MvxPagerAdapter(Context context, IMvxBindingContext bindingContext, FragmentManager fragmentManager, bool isHeader, bool isTablet)
        {
            Context = context;
            BindingContext = bindingContext;
            FragmentManager = fragmentManager;
            IsHeader = isHeader;
            IsTablet = isTablet;
        }

        protected Context Context { get; }

        protected IMvxBindingContext BindingContext { get; }

        protected FragmentManager FragmentManager { get; }

        protected bool IsHeader { get; }

        protected bool IsTablet { get; }

        public Func<int, object, int> TemplateSelector { get; set; }

        public Action<Fragment> TuneFragment { get; set; }

        public IEnumerable ItemsSource { get; set; }

        public ICommand ItemClick { get; set; }

        public int ItemTemplateId { get; set; }

        public int GetItemVMPosition(object dataContext)
        {
            var position = 0;
            foreach (var item in ItemsSource ?? Enumerable.Empty<object>())
            {
                if (Equals(item, dataContext))
                    return position;
                position++;
            }

            return -1;
        }

        public object GetRawItem(int position) => ItemsSource?.Cast<object>().ElementAtOrDefault(position);

        public void Dispose()
        {
            ItemsSource = null;
            ItemClick = null;
        }
    }
}
