/*
 * Binds one category row in a media filter's action sheet, a card whose only bound content is its
 * title. DoInit finds the title view once, after the base set-up. BindData then ties that view's
 * text to the ViewModel's Title, so it relies on DoInit having run first.
 */
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Media
{
    /// <summary>
    /// One category in a media filter's action sheet: its title.
    /// </summary>
    public class FilterCategoryItemViewHolder : CardViewHolder<FilterCategoryItemViewModel>
    {
        private TextView titleTextView;

        public FilterCategoryItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();

            set.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
        }
    }
}
