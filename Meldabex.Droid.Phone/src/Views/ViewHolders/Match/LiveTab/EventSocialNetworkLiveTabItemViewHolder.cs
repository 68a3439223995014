/*
 * Shows one social network post in a match's live tab. DoInit finds the profile, date, text,
 * counter and image views and rounds three of them. BindData then ties each view to a property
 * under the item's SocialNetworkSection. BindData writes into the fields that DoInit fills, so
 * DoInit has to run first or the bindings would target null views. Text views get their values
 * through Text, and all four image views get their source through ImageUrl.
 */
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Extensions;
using Android.Widget;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab
{
  public class EventSocialNetworkLiveTabItemViewHolder : CardViewHolder<EventItemViewModel>
  {
    #region Fields
    private ConstraintLayout contentConstraintLayout;
    private GlideImageView avatarImageView;
    private TextView profileNameTextView;
    private TextView profileNiknameTextView;
    private TextView publicationDateTextView;
    private GlideImageView socialNetworkImageView;
    private TextView descriptionTextView;
    private TextView retweetCountTextView;
    private TextView likeCountTextView;
    private GlideImageView publicationImageView;
    private GlideImageView conditionalImageView;
    #endregion

    #region ~
    public EventSocialNetworkLiveTabItemViewHolder(View view, IMvxAndroidBindingContext context)
      : base(view, context)
    {

    }
    #endregion

    #region Methods
    protected override void DoInit(View view)
    {
      base.DoInit(view);
      contentConstraintLayout = view.FindViewById<ConstraintLayout>(Resource.Id.contentConstraintLayout);
      avatarImageView = view.FindViewById<GlideImageView>(Resource.Id.avatarImageView);
      profileNameTextView = view.FindViewById<TextView>(Resource.Id.profileNameTextView);
      profileNiknameTextView = view.FindViewById<TextView>(Resource.Id.profileNiknameTextView);
      publicationDateTextView = view.FindViewById<TextView>(Resource.Id.publicationDateTextView);
      socialNetworkImageView = view.FindViewById<GlideImageView>(Resource.Id.socialNetworkImageView);
      descriptionTextView = view.FindViewById<TextView>(Resource.Id.descriptionTextView);
      retweetCountTextView = view.FindViewById<TextView>(Resource.Id.retweetCountTextView);
      likeCountTextView = view.FindViewById<TextView>(Resource.Id.likeCountTextView);
      publicationImageView = view.FindViewById<GlideImageView>(Resource.Id.publicationImageView);
      conditionalImageView = view.FindViewById<GlideImageView>(Resource.Id.conditionalImageView);

      // The corner radii are written as 12, 2 and 20 and passed through DpToPx. The border view is
      // styled once here and has no field because nothing binds to it.
      contentConstraintLayout.SetRoundedCorners(12.DpToPx());
      view.FindViewById<View>(Resource.Id.borderView).SetRoundedCorners(2.DpToPx());
      avatarImageView.SetRoundedCorners(20.DpToPx());
    }

    protected override void BindData()
    {
      // The bindings declared on the set are applied when the using block disposes it, so every
      // Bind call has to sit inside the block.
      using (var set = CreateBindingSet<CardViewHolder<EventItemViewModel>, EventItemViewModel>())
      {
        // Each text path goes through SocialNetworkSection, so these views follow that nested
        // object rather than properties on EventItemViewModel itself.
        set.Bind(profileNameTextView).For(v => v.Text).To(vm => vm.SocialNetworkSection.ProfileName);
        set.Bind(profileNiknameTextView).For(v => v.Text).To(vm => vm.SocialNetworkSection.ProfileNikname);
        set.Bind(publicationDateTextView).For(v => v.Text).To(vm => vm.SocialNetworkSection.PublicationDate);
        set.Bind(likeCountTextView).For(v => v.Text).To(vm => vm.SocialNetworkSection.LikeCount);
        set.Bind(retweetCountTextView).For(v => v.Text).To(vm => vm.SocialNetworkSection.RetweetCount);
        set.Bind(descriptionTextView).For(v => v.Text).To(vm => vm.SocialNetworkSection.Description);

        // The network icon and the confirmation icon are bound from properties holding Base64
        // data. They still go into the same ImageUrl property as the avatar and publication
        // photos, which are bound from URL properties.
        set.Bind(socialNetworkImageView).For(v => v.ImageUrl).To(vm => vm.SocialNetworkSection.SocialNetworkIconBase64);
        set.Bind(avatarImageView).For(v => v.ImageUrl).To(vm => vm.SocialNetworkSection.ProfilePhotoUrl);
        set.Bind(publicationImageView).For(v => v.ImageUrl).To(vm => vm.SocialNetworkSection.PublicationPhotoUrl);
        set.Bind(conditionalImageView).For(v => v.ImageUrl).To(vm => vm.SocialNetworkSection.ConfirmationIconBase64);
      }
    }
    #endregion
  }
}
