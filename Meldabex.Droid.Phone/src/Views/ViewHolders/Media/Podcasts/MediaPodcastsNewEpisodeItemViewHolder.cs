/*
 * Renders one new-episode row. The image, title, duration and date are bound from
 * EpisodeItemViewModel, and a tap area runs ShowCommand. A "more" icon opens a bottom action sheet
 * of episode buttons. The touch listener is attached once in DoInit while the view model changes
 * on each bind, so Show reads ViewModel at the moment of the tap, not at setup. The sheet is
 * created only when first needed, kept in a field, and released in Dispose together with the
 * holder.
 */
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Droid.Phone.Controls.ActionSheet;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Extensions;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Listeners;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Media.Podcasts;

public class MediaPodcastsNewEpisodeItemViewHolder : CardViewHolder<EpisodeItemViewModel>
{
    private GlideImageView photoImageView;
    private TextView titleTextView;
    private TextView timeTextView;
    private TextView dateTextView;
    private ImageView moreImageView;
    private View tapView;

    /// <summary>
    /// Stays null until the first tap on the more icon; this holder owns and disposes it.
    /// </summary>
    private BottomActionSheetView bottomActionSheetView;

    public MediaPodcastsNewEpisodeItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
    {
    }

    protected override void DoInit(View view)
    {
        base.DoInit(view);

        photoImageView = view.FindViewById<GlideImageView>(Resource.Id.photoImageView);
        titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
        timeTextView = view.FindViewById<TextView>(Resource.Id.timeTextView);
        dateTextView = view.FindViewById<TextView>(Resource.Id.dateTextView);
        moreImageView = view.FindViewById<ImageView>(Resource.Id.moreImageView);
        tapView = view.FindViewById<View>(Resource.Id.tapView);

        photoImageView.SetRoundedCorners(12.DpToPx());
        // This view gets a smaller 2 dp radius, against 12 dp on the image.
        view.FindViewById<View>(2131296581).SetRoundedCorners(2.DpToPx());
        // Returning true consumes the touch, so the row never sees it; the sheet opens when the
        // finger is lifted.
        moreImageView.SetOnTouchListener(new ViewOnTouchListener((v, e) =>
        {
            if (e.Action == MotionEventActions.Up)
                Show();
            return true;
        }));
    }

    protected override void BindData()
    {
        using var bindingSet = CreateBindingSet();
        bindingSet.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
        bindingSet.Bind(timeTextView).For(v => v.Text).To(vm => vm.Duration);
        bindingSet.Bind(dateTextView).For(v => v.Text).To(vm => vm.Date);
        // Clicks on tapView run ShowCommand, while the more icon is served only by its own touch
        // listener, which consumes every touch.
        bindingSet.Bind(tapView).For(v => v.BindClick()).To(vm => vm.ShowCommand);
        bindingSet.Bind(photoImageView).For(v => v.ImageUrl).To(vm => vm.IconBase64);
    }

    /// <summary>
    /// The sheet is built only once; its DataContext is set at each show, so a recycled holder
    /// shows its current episode's ActionData.
    /// </summary>
    private void Show()
    {
        if (bottomActionSheetView is null)
        {
            bottomActionSheetView = new BottomActionSheetView(ItemView.Context);

            // The sheet's list shares this holder's binding context, and its selector inflates the
            // match button layout for each EpisodeButtonItemViewModel.
            bottomActionSheetView.Adapter = new RecycleViewBindableAdapter(BindingContext);
            bottomActionSheetView.ItemTemplateSelector = new TemplateSelector()
                    .AddElement<EpisodeButtonItemViewModel, EpisodeButtonItemViewHolder>(Resource.Layout.layout_item_match_button);
        }

        bottomActionSheetView.DataContext = ViewModel.ActionData;
        bottomActionSheetView.Show();
    }

    /// <summary>
    /// Base disposal runs first. Then the sheet, if one was ever created, is disposed and the field
    /// cleared so no reference to it remains.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing && bottomActionSheetView is not null)
        {
            bottomActionSheetView?.Dispose();
            bottomActionSheetView = null;
        }
    }
}
