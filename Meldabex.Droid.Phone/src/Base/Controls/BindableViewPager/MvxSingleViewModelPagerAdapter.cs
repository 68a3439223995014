using System;
using Android.Content;
using Android.Views;
using AndroidX.Fragment.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;

namespace Meldabex.Droid.Phone.Base.Controls.BindableViewPager
{
    /// <summary>
    /// A fixed number of pages over one view model (the binding context's): each page is a
    /// fragment bound to it, FragmentCreator's or a page of the layout TemplateSelector picks.
    /// GetTitleFunc gives the tab titles; TuneFragment adjusts a page once its view exists.
    /// </summary>
    public class MvxSingleViewModelPagerAdapter : BaseFragmentPagerAdapter
    {
        private readonly int _count;

        public MvxSingleViewModelPagerAdapter(Context context, IMvxBindingContext bindingContext, FragmentManager fragmentManager, int count)
            : base(context, bindingContext, fragmentManager)
        {
            _count = count;
        }

        public Func<int, string> GetTitleFunc { get; set; }

        public override int Count => _count;

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            var title = GetTitleFunc?.Invoke(position);
            return title == null ? null : new Java.Lang.String(title);
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            => AddPage(container, position, BindingContext?.DataContext as IMvxViewModel, -1);

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            if (@object is Fragment fragment)
                RemoveFragment(fragment);
        }
    }
}
