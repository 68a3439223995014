/*
 * Shows a titled group of statistic rows. DoInit finds the title and a BindableLinearLayout and
 * gives the layout an adapter and a template selector. BindData then binds the group's Title and
 * its Items to them.
 */
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Items;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab
{
  public class StatisticGroupItemViewHolder : CardViewHolder<StatisticGroupItemViewModel>
  {
    #region Fields
    private BindableLinearLayout contentRecyclerView;
    private TextView titleTextView;
    #endregion

    #region ~
    public StatisticGroupItemViewHolder(View view, IMvxAndroidBindingContext context)
      : base(view, context)
    {
    }
    #endregion

    #region Methods
    protected override void DoInit(View view)
    {
      base.DoInit(view);
      titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
      contentRecyclerView = view.FindViewById<BindableLinearLayout>(Resource.Id.contentRecyclerView);
      // The adapter takes the view's Context and this holder's binding context. The selector turns
      // each StatisticItemViewModel into a StatisticItemViewHolder built from item_statistics.
      contentRecyclerView.Adapter = new BindableLinearLayoutAdapter(view.Context, (IMvxAndroidBindingContext)BindingContext);
      contentRecyclerView.ItemTemplateSelector = new TemplateSelector()
          .AddElement<StatisticItemViewModel, StatisticItemViewHolder>(Resource.Layout.item_statistics);
    }

    protected override void BindData()
    {
      using (var set = CreateBindingSet<CardViewHolder<StatisticGroupItemViewModel>, StatisticGroupItemViewModel>())
      {
        // Items reaches the layout's rows through the adapter and selector set in DoInit, so both
        // have to be in place before this binding applies.
        set.Bind(contentRecyclerView).For(v => v.ItemsSource).To(vm => vm.Items);
        set.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
      }
    }
    #endregion
  }
}
