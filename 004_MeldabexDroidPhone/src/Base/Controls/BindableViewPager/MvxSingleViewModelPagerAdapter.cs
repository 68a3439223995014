using System;
using Android.Content;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Base.Controls.BindableViewPager
{
    /// <summary>
    /// A fixed number of pages over one view model (the binding context's): each page is a
    /// fragment bound to it, FragmentCreator's or a page of the layout TemplateSelector picks.
    /// GetTitleFunc gives the tab titles; TuneFragment adjusts a page once its view exists.
    /// </summary>
    public class MvxSingleViewModelPagerAdapter : PagerAdapter
    {
        private readonly int _count;

        public MvxSingleViewModelPagerAdapter(Context context, IMvxBindingContext bindingContext, FragmentManager fragmentManager, int count)
        {
            Context = context;
            BindingContext = bindingContext;
            FragmentManager = fragmentManager;
            _count = count;
        }

        protected Context Context { get; }

        protected IMvxBindingContext BindingContext { get; }

        protected FragmentManager FragmentManager { get; }

        public Func<int, string> GetTitleFunc { get; set; }

        public Func<int, IMvxViewModel, Fragment> FragmentCreator { get; set; }

        public Func<int, object, int> TemplateSelector { get; set; }

        public Action<ICustomMvxFragment> TuneFragment { get; set; }

        public override int Count => _count;

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            var title = GetTitleFunc?.Invoke(position);
            return title == null ? null : new Java.Lang.String(title);
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var viewModel = BindingContext?.DataContext as IMvxViewModel;
            var fragment = FragmentCreator?.Invoke(position, viewModel)
                ?? new MvxViewPagerFragment(TemplateSelector?.Invoke(position, viewModel) ?? -1);
            if (fragment is IMvxFragmentView fragmentView)
                fragmentView.ViewModel = viewModel;

            FragmentManager?.BeginTransaction()
                .Add(container?.Id ?? -1, fragment, $"{GetType().Name}:{container?.Id}:{position}")
                .CommitNow();

            if (fragment is ICustomMvxFragment customFragment)
                TuneFragment?.Invoke(customFragment);

            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            if (@object is Fragment fragment && fragment.FragmentManager != null)
                fragment.FragmentManager.BeginTransaction().Remove(fragment).CommitNow();
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => (@object as Fragment)?.View == view;
    }
}
