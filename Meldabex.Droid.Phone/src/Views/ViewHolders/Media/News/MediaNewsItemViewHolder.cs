/*
 * Renders a news card. DoInit finds a Glide image view and two text views and rounds the corners
 * of the card's views. BindData binds the preview photo URL, the title and the date from
 * NewsItemVm. Each corner radius is 12 dp, converted to pixels for the screen density.
 */
using Android.Views;
using Android.Widget;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Core.ViewModels.News.Items;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Extensions;
using Meldabex.Droid.Phone.Base.Extentions;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using AndroidX.ConstraintLayout.Widget;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Media.News;

public class MediaNewsItemViewHolder : CardViewHolder<NewsItemVm>
{
    private GlideImageView photoImageView;
    private TextView titleTextView;
    private TextView dateTextView;

    public MediaNewsItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
    {
    }

    protected override void DoInit(View view)
    {
        base.DoInit(view);

        photoImageView = view.FindViewById<GlideImageView>(2131296751);
        titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
        dateTextView = view.FindViewById<TextView>(Resource.Id.dateTextView);

        // One view gets all four corners rounded and a ConstraintLayout gets only its top corners
        // rounded, both with the same 12 dp radius.
        view.FindViewById<View>(2131296393).SetRoundedCorners(12.DpToPx());
        view.FindViewById<ConstraintLayout>(2131297022).SetTopRoundedCorners(12.DpToPx());
    }

    protected override void BindData()
    {
        // Disposing the binding set at the end of the method applies the three bindings.
        using var bindingSet = CreateBindingSet();
        bindingSet.Bind(photoImageView).For(v => v.ImageUrl).To(vm => vm.PreviewPhotoUrl);
        bindingSet.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
        bindingSet.Bind(dateTextView).For(v => v.Text).To(vm => vm.Date);
    }
}
