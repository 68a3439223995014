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
    /// Base of the pager adapters whose pages are fragments bound to a view model: a page is
    /// FragmentCreator's fragment, or a page of the layout TemplateSelector picks; it goes into the
    /// pager through FragmentManager, and TuneFragment adjusts it once its view exists.
    /// </summary>
    public abstract class BaseFragmentPagerAdapter : PagerAdapter
    {
        protected BaseFragmentPagerAdapter(Context context, IMvxBindingContext bindingContext, FragmentManager fragmentManager)
        {
            Context = context;
            BindingContext = bindingContext;
            FragmentManager = fragmentManager;
        }

        protected Context Context { get; }

        protected IMvxBindingContext BindingContext { get; }

        protected FragmentManager FragmentManager { get; }

        public Func<int, object, int> TemplateSelector { get; set; }

        public Func<int, IMvxViewModel, Fragment> FragmentCreator { get; set; }

        public Action<ICustomMvxFragment> TuneFragment { get; set; }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => (@object as Fragment)?.View == view;

        /// <summary>
        /// Makes the page's fragment (a page of defaultLayoutId when there is neither a
        /// FragmentCreator fragment nor a TemplateSelector), binds it to the view model and adds it
        /// to the pager.
        /// </summary>
        protected Fragment AddPage(ViewGroup container, int position, IMvxViewModel viewModel, int defaultLayoutId)
        {
            var fragment = FragmentCreator?.Invoke(position, viewModel)
                ?? new MvxViewPagerFragment(TemplateSelector?.Invoke(position, viewModel) ?? defaultLayoutId);
            if (fragment is IMvxFragmentView fragmentView)
                fragmentView.ViewModel = viewModel;

            FragmentManager?.BeginTransaction()
                .Add(container?.Id ?? -1, fragment, $"{GetType().Name}:{container?.Id}:{position}")
                .CommitNow();

            if (fragment is ICustomMvxFragment customFragment)
                TuneFragment?.Invoke(customFragment);

            return fragment;
        }

        /// <summary>Takes the page's fragment out of the pager.</summary>
        protected void RemoveFragment(Fragment fragment)
        {
            if (fragment.FragmentManager == null)
                return;
            fragment.FragmentManager.BeginTransaction().Remove(fragment).CommitNow();
        }
    }
}
