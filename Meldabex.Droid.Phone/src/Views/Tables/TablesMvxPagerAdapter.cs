/*
 * Pager adapter for the tables screen. It remembers which page fragment is primary so ScrollToTop
 * can reset that page's list. It also clears the view model of every fragment it destroys.
 */
using Android.Content;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.ViewModels;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Views._base;
using Object = Java.Lang.Object;

namespace Meldabex.Droid.Phone.Views.Tables
{
    public class TablesMvxPagerAdapter : MvxPagerAdapter
    {
        /// <summary>
        /// Set in SetPrimaryItem, so it holds the page the pager last reported as current; null
        /// until then.
        /// </summary>
        private Fragment _currentFragment;

        public TablesMvxPagerAdapter(Context context, IMvxBindingContext bindingContext, FragmentManager fm, bool isHeader, bool isTablet)
            : base(context, bindingContext, fm, isHeader, isTablet)
        {
        }

        protected override void DestroyMvxFragment(ICustomMvxFragment fragment)
        {
            base.DestroyMvxFragment(fragment);
            // After the base teardown the fragment's ViewModel is cleared, so a destroyed page no
            // longer holds its tournament view model.
            fragment.ViewModel = null;
        }

        public override void SetPrimaryItem(ViewGroup container, int position, Object @object)
        {
            if (_currentFragment != @object)
            {
                _currentFragment = (Fragment)@object;
            }

            base.SetPrimaryItem(container, position, @object);
        }

        public void ScrollToTop()
        {
            if (_currentFragment != null)
            {
                // Jumps to the first row without animation. Nothing happens if the page has no
                // view or no recyclerView.
                _currentFragment.View?.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView)?.ScrollToPosition(0);
            }
        }
    }
}
