/*
 * Shows a standings card for a team group. DoInit fills the header labels and the link text from
 * localized resources, picks the arrow icon by language, and sets up a nested list whose rows are
 * StandingLiveTabTeamItemViewHolder items. BindData then feeds the group's Items into that list
 * and wires the full-table view's click to AllTableCmd.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.Extensions;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core;
using Meldabex.Core.Resources.Main;
using Meldabex.Core.Resources.Tables;
using Meldabex.Core.ViewModels.Main.Frames.Tables;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Extensions;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Core.ViewModels.Tables.Items;
using Android.Widget;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab
{
  public class StandingsLiveTabItemViewHolder : CardViewHolder<TableTeamGroupItemVm>
  {
    #region Fields
    private MvxRecyclerView contentRecyclerView;
    private View fullStatisticsView;
    #endregion

    #region ~
    public StandingsLiveTabItemViewHolder(View view, IMvxAndroidBindingContext context)
      : base(view, context)
    {
    }
    #endregion

    #region Methods
    protected override void DoInit(View view)
    {
      base.DoInit(view);
      contentRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.contentRecyclerView);
      fullStatisticsView = view.FindViewById<View>(Resource.Id.fullStatisticsView);

      // The header texts and the arrow are set once at init, so they keep the culture that was in
      // effect when the holder was created.
      view.FindViewById<TextView>(Resource.Id.titleTextView).Text = TablesResources.TournamentTeam;
      view.FindViewById<TextView>(Resource.Id.pointsCountTextView).Text = TablesResources.TournamentPoints;
      view.FindViewById<TextView>(Resource.Id.matchesCountTextView).Text = TablesResources.TournamentMatches;

      view.FindViewById<TextView>(Resource.Id.fullStatisticsTextView).Text = MainResources.AllTournaments;

      var isRu = AppSettings.SettingsCulture.IsRussianLanguage();
      // Russian gets baseline_arrow_forward_black_24, and every other language gets the _invert
      // variant of the same icon.
      view.FindViewById<ImageView>(Resource.Id.arrowImageView).SetImageResource(isRu ? Resource.Mipmap.baseline_arrow_forward_black_24 : Resource.Mipmap.baseline_arrow_forward_black_24_invert);

      view.FindViewById<View>(Resource.Id.contentLinearLayout).SetRoundedCorners(12.DpToPx());

      // The inner adapter shares this holder's binding context. The selector maps each
      // TablesTeamItemVm to a team row built from item_standing_live_tab_team.
      contentRecyclerView.Adapter = new RecycleViewBindableAdapter((IMvxAndroidBindingContext)BindingContext);
      contentRecyclerView.ItemTemplateSelector = new TemplateSelector()
          .AddElement<TablesTeamItemVm, StandingLiveTabTeamItemViewHolder>(Resource.Layout.item_standing_live_tab_team);
      contentRecyclerView.HasFixedSize = true;
      // Nested scrolling is off so the inner list does not scroll on its own inside the outer
      // list. Up to 10 off-screen rows are kept in the view cache.
      contentRecyclerView.NestedScrollingEnabled = false;
      contentRecyclerView.SetItemViewCacheSize(10);
    }

    protected override void BindData()
    {
      using (var set = CreateBindingSet<CardViewHolder<TableTeamGroupItemVm>, TableTeamGroupItemVm>())
      {
        set.Bind(contentRecyclerView).For(v => v.ItemsSource).To(vm => vm.Items);
        set.Bind(fullStatisticsView).For(v => v.BindClick()).To(vm => vm.AllTableCmd);
      }
    }
    #endregion
  }
}
