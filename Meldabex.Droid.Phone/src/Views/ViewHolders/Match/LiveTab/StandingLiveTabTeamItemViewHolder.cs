/*
 * Draws one team row of a standings table and colors it by whether the row is the user's team.
 * BindData binds the position, logo, name, matches and points directly. It also binds the view
 * model's IsOurTeam to this holder's write-only IsOurTeam property, whose setter ignores the value
 * and calls UpdateVisualization. That method reads the view model itself to pick the colors, the
 * logo border, and the top divider with its margin.
 */
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.ViewModels.Tables.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Extensions;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab
{
  public class StandingLiveTabTeamItemViewHolder : CardViewHolder<TablesTeamItemVm>
  {
    #region Fields
    private TextView positionTextView;
    private GlideImageView logoImageView;
    private TextView nameTeamTextView;
    private TextView matchesCountTextView;
    private TextView pointsCountTextView;
    private View teamLogoBackgroundView;
    private View topDivider;
    #endregion

    #region ~
    public StandingLiveTabTeamItemViewHolder(View view, IMvxAndroidBindingContext context)
      : base(view, context)
    {
    }
    #endregion

    #region Properties
    /// <summary>
    /// This property exists only as a binding target. The incoming value is dropped because
    /// UpdateVisualization reads ViewModel.IsOurTeam itself.
    /// </summary>
    public bool IsOurTeam
    {
      set => UpdateVisualization();
    }
    #endregion

    #region Methods
    protected override void DoInit(View view)
    {
      base.DoInit(view);
      positionTextView = view.FindViewById<TextView>(Resource.Id.positionTextView);
      logoImageView = view.FindViewById<GlideImageView>(Resource.Id.logoImageView);
      nameTeamTextView = view.FindViewById<TextView>(Resource.Id.nameTeamTextView);
      matchesCountTextView = view.FindViewById<TextView>(Resource.Id.matchesCountTextView);
      pointsCountTextView = view.FindViewById<TextView>(Resource.Id.pointsCountTextView);
      topDivider = view.FindViewById<View>(Resource.Id.topDivider);
      teamLogoBackgroundView = view.FindViewById<View>(Resource.Id.teamLogoBackgroundView);
    }

    protected override void BindData()
    {
      using (var set = CreateBindingSet<CardViewHolder<TablesTeamItemVm>, TablesTeamItemVm>())
      {
        set.Bind(positionTextView).For(v => v.Text).To(vm => vm.Position);
        set.Bind(this).For(nameof(IsOurTeam)).To(vm => vm.IsOurTeam);
        set.Bind(logoImageView).For(v => v.ImageUrl).To(vm => vm.IconBase64);
        set.Bind(nameTeamTextView).For(v => v.Text).To(vm => vm.Name);
        set.Bind(matchesCountTextView).For(v => v.Text).To(vm => vm.Matches);
        set.Bind(pointsCountTextView).For(v => v.Text).To(vm => vm.Points);
      }
    }

    private void UpdateVisualization()
    {
      // Returns early if the binding fires before a view model is attached, since every later step
      // reads from it.
      if (ViewModel is null)
        return;

      var isOur = ViewModel?.IsOurTeam ?? false;
      // Own-team rows use colorPrimary and other rows use white. For example, a rival row ends up
      // with white name, matches and points, a logo border at 0.2 alpha and the position at 0.4
      // alpha, while an own-team row keeps the full primary color throughout.
      var itemAccentColor = isOur ? Resource.Color.colorPrimary.ToColor() : Resource.Color.white.ToColor();

      nameTeamTextView.SetTextColor(itemAccentColor);
      matchesCountTextView.SetTextColor(itemAccentColor);
      pointsCountTextView.SetTextColor(itemAccentColor);

      teamLogoBackgroundView.AddBorder(30.DpToPx(), 1.DpToPx(), isOur ? itemAccentColor : itemAccentColor.WithAlpha(0.2f), Android.Graphics.Color.Transparent);

      positionTextView.SetTextColor(isOur ? itemAccentColor : itemAccentColor.WithAlpha(0.4f));

      // ShowTopDivider is read only here. So the divider, and the logo's top margin of 14 with a
      // divider or 5 without, change only when the IsOurTeam binding fires.
      topDivider.Visibility = ViewModel.ShowTopDivider.ToVisibility(useInvisible: false);
      var contentMarginTop = ViewModel.ShowTopDivider ? 14.DpToPx() : 5.DpToPx();
      (teamLogoBackgroundView.LayoutParameters as ConstraintLayout.LayoutParams).TopMargin = contentMarginTop;
    }
    #endregion
  }
}
