/*
 * Renders one episode row of a selected-episodes list. The image, title, duration and date are
 * bound from EpisodeItemViewModel. A "more" icon opens a bottom action sheet of
 * EpisodeButtonItemViewModel buttons taken from the episode's ActionData. No click command is
 * bound here, so the icon's touch listener is the only interaction this class sets up. The sheet
 * is created on the first tap, reused after that, and disposed together with the holder.
 */
using Android.Views;
using Android.Widget;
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

public class SelectedEpisodeItemViewHolder : CardViewHolder<EpisodeItemViewModel>
{
    private GlideImageView episodeImageView;
    private ImageView moreImageView;
    private TextView durationTextView;
    private TextView dateTextView;
    private TextView titleTextView;

    /// <summary>
    /// Stays null until ShowContextMenu first runs.
    /// </summary>
    private BottomActionSheetView bottomActionSheetView;

    public SelectedEpisodeItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
    {
    }

    protected override void DoInit(View view)
    {
        base.DoInit(view);

        episodeImageView = view.FindViewById<GlideImageView>(Resource.Id.episodeImageView);
        moreImageView = view.FindViewById<ImageView>(Resource.Id.moreImageView);
        durationTextView = view.FindViewById<TextView>(Resource.Id.durationTextView);
        dateTextView = view.FindViewById<TextView>(Resource.Id.dateTextView);
        titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);

        // The image corners use 8 dp here, and the next view gets a smaller 2 dp radius.
        episodeImageView.SetRoundedCorners(8.DpToPx());
        view.FindViewById<View>(2131296581).SetRoundedCorners(2.DpToPx());
        // The touch is consumed and the sheet opens when the finger is lifted.
        moreImageView.SetOnTouchListener(new ViewOnTouchListener((v, e) =>
        {
            if (e.Action == MotionEventActions.Up)
                ShowContextMenu();
            return true;
        }));
    }

    protected override void BindData()
    {
        using var bindingSet = CreateBindingSet();
        // The Glide view receives the IconBase64 string as its ImageUrl source.
        bindingSet.Bind(episodeImageView).For(vm => vm.ImageUrl).To(vm => vm.IconBase64);
        bindingSet.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
        bindingSet.Bind(durationTextView).For(v => v.Text).To(vm => vm.Duration);
        bindingSet.Bind(dateTextView).For(v => v.Text).To(vm => vm.Date);
    }

    /// <summary>
    /// The sheet is created only on the first call; every call binds it to the current ActionData
    /// and shows it.
    /// </summary>
    private void ShowContextMenu()
    {
        if (bottomActionSheetView is null)
        {
            bottomActionSheetView = new BottomActionSheetView(ItemView.Context);

            // The sheet's list shares this holder's binding context and inflates the match button
            // layout for each button view model.
            bottomActionSheetView.Adapter = new RecycleViewBindableAdapter(BindingContext);
            bottomActionSheetView.ItemTemplateSelector = new TemplateSelector()
                    .AddElement<EpisodeButtonItemViewModel, EpisodeButtonItemViewHolder>(Resource.Layout.layout_item_match_button);

        }

        bottomActionSheetView.DataContext = ViewModel.ActionData;
        bottomActionSheetView.Show();
    }

    /// <summary>
    /// Base disposal runs first, then any sheet that was created is disposed and the field cleared.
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
