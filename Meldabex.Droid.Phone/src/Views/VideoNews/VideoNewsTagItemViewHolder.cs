/*
 * One tag row: DoInit finds the name label and BindData binds it to the tag's Name. BindData uses
 * the field that DoInit sets, so it needs DoInit to have run first.
 */
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.PhotoNews.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;

namespace Meldabex.Droid.Phone.Views.VideoNews
{
    /// <summary>
    /// One tag of a video story: its name.
    /// </summary>
    public class VideoNewsTagItemViewHolder : CardViewHolder<TagItemVM>
    {
        private TextView nameTextView;

        public VideoNewsTagItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            // Stays null if the row layout has no nameTextView, and the binding below then has no
            // target.
            nameTextView = view.FindViewById<TextView>(Resource.Id.nameTextView);
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();

            // The binding is applied when the set is disposed at the end of the method.
            set.Bind(nameTextView).For(v => v.Text).To(vm => vm.Name);
        }
    }
}
