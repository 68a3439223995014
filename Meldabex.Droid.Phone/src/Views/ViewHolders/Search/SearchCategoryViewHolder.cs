/*
 * Binds one tab of the search categories. The title shows CategoryText, and a separate indicator
 * view marks the tab whose ViewModel is selected. Views are looked up once in DoInit, after the
 * base set-up, and BindData relies on them.
 */
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Search.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Search
{
    /// <summary>
    /// One search category tab: its text, and the mark of the selected tab.
    /// </summary>
    public class SearchCategoryViewHolder : CardViewHolder<SearchCategoryViewModel>
    {
        private TextView titleTextView;
        private View selectedIndicatorView;

        public SearchCategoryViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
            // Kept as a plain View, since only its visibility is bound.
            selectedIndicatorView = view.FindViewById(Resource.Id.selectedIndicatorView);
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();

            set.Bind(titleTextView).For(v => v.Text).To(vm => vm.CategoryText);
            // BindVisible shows the indicator when IsSelected is true; when it is false, the
            // indicator is hidden as gone and takes no space.
            set.Bind(selectedIndicatorView).For(v => v.BindVisible()).To(vm => vm.IsSelected);
        }
    }
}
