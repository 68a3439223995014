/*
 * Shows one news entry as a card with a preview photo, a title and a date. DoInit looks up the
 * views and rounds the content layout, and BindData relies on those lookups to bind the three
 * views to the NewsItemViewModel.
 */
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.News;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Android.Widget;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Extensions;
using Meldabex.Droid.Phone.Base.Extentions;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab
{
  public class NewsItemViewHolder : CardViewHolder<NewsItemViewModel>
  {
    #region Fields
    private LinearLayout contentLinearLayout;
    private GlideImageView photoImageView;
    private TextView titleTextView;
    private TextView dateTextView;
    #endregion

    #region ~
    public NewsItemViewHolder(View view, IMvxAndroidBindingContext context)
      : base(view, context)
    {
    }
    #endregion

    #region Methods
    protected override void DoInit(View view)
    {
      base.DoInit(view);
      contentLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.contentLinearLayout);
      photoImageView = view.FindViewById<GlideImageView>(Resource.Id.photoImageView);
      titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
      dateTextView = view.FindViewById<TextView>(Resource.Id.dateTextView);

      // Only the content layout is rounded, with a radius of 12 passed through DpToPx. The photo
      // view gets no radius of its own here.
      contentLinearLayout.SetRoundedCorners(12.DpToPx());
    }

    protected override void BindData()
    {
      // The set applies its three bindings when it is disposed at the end of the using block, so
      // any new binding belongs inside the block.
      using (var set = CreateBindingSet<CardViewHolder<NewsItemViewModel>, NewsItemViewModel>())
      {
        set.Bind(photoImageView).For(v => v.ImageUrl).To(vm => vm.PreviewPhotoUrl);
        set.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
        set.Bind(dateTextView).For(v => v.Text).To(vm => vm.Date);
      }
    }
    #endregion
  }
}
