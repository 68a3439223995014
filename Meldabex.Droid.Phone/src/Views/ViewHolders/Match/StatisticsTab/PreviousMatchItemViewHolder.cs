/*
 * Renders one previous match as a card showing the date, the tournament name, both team logos and
 * both scores, then colours the scores by who won. Views are looked up and given rounded corners
 * in DoInit. BindData binds the texts and logos and also binds Score.Win to this holder's own
 * WinType property. That property has only a setter, which ignores its value and calls UpdateUI.
 * UpdateUI reads the winner from ViewModel.Score.Win and sets the colour of each score.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using static Meldabex.Core.ViewModels.Frames.ScoreFrame;
using Meldabex.Core.ViewModels.Matches.Match.Items.Statistics.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Extensions;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.StatisticsTab;

public class PreviousMatchItemViewHolder : CardViewHolder<PreviousMatchItemViewModel>
{
    private TextView dateTextView;
    private TextView descriptionTextView;
    private GlideImageView homeTeamImageView;
    private GlideImageView onTheRoadTeamImageView;

    private TextView homeTeamScoreTextView;
    private TextView onTheRoadTeamScoreTextView;

    public PreviousMatchItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view,context){}

    /// <summary>
    /// Write-only target for the Score.Win binding. The incoming value is discarded, because
    /// UpdateUI reads the winner from the view model itself.
    /// </summary>
    public WinType WinType
    {
        set => UpdateUI();
    }

    protected override void DoInit(View view)
    {
        base.DoInit(view);

        dateTextView = view.FindViewById<TextView>(Resource.Id.dateTextView);
        descriptionTextView = view.FindViewById<TextView>(Resource.Id.descriptionTextView);
        homeTeamImageView = view.FindViewById<GlideImageView>(Resource.Id.homeTeamImageView);
        onTheRoadTeamImageView = view.FindViewById<GlideImageView>(Resource.Id.onTheRoadTeamImageView);
        homeTeamScoreTextView = view.FindViewById<TextView>(Resource.Id.homeTeamScoreTextView);
        onTheRoadTeamScoreTextView = view.FindViewById<TextView>(Resource.Id.onTheRoadTeamScoreTextView);

        // Corner radii are given in dp and converted to pixels: 10 dp for the score container and
        // 12 dp for the card background.
        view.FindViewById<LinearLayout>(Resource.Id.scoreLinearLayout).SetRoundedCorners(SystemExtentionMethods.DpToPx(10));
        view.FindViewById<View>(Resource.Id.backgroundView).SetRoundedCorners(SystemExtentionMethods.DpToPx(12));
    }

    protected override void BindData()
    {
        using var bindingSet = CreateBindingSet();

        bindingSet.Bind(dateTextView).For(v => v.Text).To(vm => vm.MatchDate);
        bindingSet.Bind(descriptionTextView).For(v => v.Text).To(vm => vm.TournamentName);
        // The logo is a base64 value, yet it is bound to the image view's ImageUrl property.
        bindingSet.Bind(homeTeamImageView).For(v => v.ImageUrl).To(vm => vm.HomeTeam.LogoBase64);
        bindingSet.Bind(onTheRoadTeamImageView).For(v => v.ImageUrl).To(vm => vm.OnTheRoadTeam.LogoBase64);
        bindingSet.Bind(homeTeamScoreTextView).For(v => v.Text).To(vm => vm.Score.HomeTeamScore);
        bindingSet.Bind(onTheRoadTeamScoreTextView).For(v => v.Text).To(vm => vm.Score.OnTheRoadTeamScore);
        // The binding is made by property name on the holder itself. Each change to Score.Win runs
        // the WinType setter and so recolours the scores.
        bindingSet.Bind(this).For(nameof(WinType)).To(vm => vm.Score.Win);
    }

    private void UpdateUI()
    {
        // The setter can fire while no view model is attached, and the switch below needs
        // ViewModel.Score.
        if (ViewModel == null)
            return;

        // Undefined sets both scores to white. For a winning side, the winner's score is royal
        // blue or white and the loser's is white at 30% alpha. A WinType value with no case here
        // leaves both colours unchanged.
        switch (ViewModel.Score.Win)
        {
            case WinType.Undefined:
                homeTeamScoreTextView.SetTextColor(Color.White);
                onTheRoadTeamScoreTextView.SetTextColor(Color.White);
                break;
            case WinType.HomeTeam:
                homeTeamScoreTextView.SetTextColor(ViewModel.HomeTeam.IsOurTeam ? Resource.Color.meldabex_royal_blue.ToColor() : Color.White);
                onTheRoadTeamScoreTextView.SetTextColor(Color.White.WithAlpha(0.3f));
                break;
            case WinType.OnTheRoadTeam:
                // This case also tests HomeTeam.IsOurTeam. The away score turns royal blue
                // whenever the home team is not ours.
                onTheRoadTeamScoreTextView.SetTextColor(ViewModel.HomeTeam.IsOurTeam ? Color.White : Resource.Color.meldabex_royal_blue.ToColor());
                homeTeamScoreTextView.SetTextColor(Color.White.WithAlpha(0.3f));
                break;
        }
    }
}
