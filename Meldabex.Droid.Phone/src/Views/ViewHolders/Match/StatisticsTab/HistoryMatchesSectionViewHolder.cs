/*
 * Shows a statistics card with a title, a description, a label for recent matches and two lists of
 * child items, all filled from the view model. DoInit finds the views and gives each bindable
 * linear layout its own adapter and a template selector that maps one item view model type to its
 * own view holder and layout. BindData then binds the texts and passes the AllMatchesStatistics
 * and PreviousMatches collections to the layouts as ItemsSource, so each layout renders its child
 * items through its own selector.
 */
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Items.Statistics.Items;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.StatisticsTab;

public class HistoryMatchesSectionViewHolder : CardViewHolder<HistoryMatchesSectionViewModel>
{
    private BindableLinearLayout statisticsLinearLayout;
    private BindableLinearLayout lastMatchesLinearLayout;

    private TextView titleTextView;
    private TextView allMatchesTextView;
    private TextView lastMatchesTextView;

    public HistoryMatchesSectionViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context) { }

    protected override void DoInit(View view)
    {
        base.DoInit(view);

        titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
        allMatchesTextView = view.FindViewById<TextView>(Resource.Id.allMatchesTextView);
        // The field named statisticsLinearLayout is looked up by the allMatchesLinearLayout id,
        // and the all-matches statistics are bound to it.
        statisticsLinearLayout = view.FindViewById<BindableLinearLayout>(Resource.Id.allMatchesLinearLayout);
        lastMatchesTextView = view.FindViewById<TextView>(Resource.Id.lastMatchesTextView);
        lastMatchesLinearLayout = view.FindViewById<BindableLinearLayout>(Resource.Id.lastMatchesLinearLayout);

        // Each layout gets its own adapter instance. Both adapters share this holder's binding
        // context, cast to the Android binding context type the adapter constructor takes.
        statisticsLinearLayout.Adapter = new BindableLinearLayoutAdapter(view.Context, (IMvxAndroidBindingContext)BindingContext);
        // The selector registers only the all-matches statistic item type, so this layout expects
        // its ItemsSource to hold AllMatchesStatisticItemViewModel items.
        statisticsLinearLayout.ItemTemplateSelector = new TemplateSelector()
            .AddElement<AllMatchesStatisticItemViewModel, AllMatchesStatisticItemViewHolder>(Resource.Layout.item_all_matches_statistic);

        lastMatchesLinearLayout.Adapter = new BindableLinearLayoutAdapter(view.Context, (IMvxAndroidBindingContext)BindingContext);
        lastMatchesLinearLayout.ItemTemplateSelector = new TemplateSelector()
            .AddElement<PreviousMatchItemViewModel, PreviousMatchItemViewHolder>(Resource.Layout.item_previous_match);
    }

    protected override void BindData()
    {
        // Disposing an MvvmCross binding set applies its bindings, so the using declaration
        // applies every binding below when the method ends.
        using var bindingSet = CreateBindingSet();

        bindingSet.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
        bindingSet.Bind(allMatchesTextView).For(v => v.Text).To(vm => vm.Description);
        bindingSet.Bind(statisticsLinearLayout).For(v => v.ItemsSource).To(vm => vm.AllMatchesStatistics);
        bindingSet.Bind(lastMatchesLinearLayout).For(v => v.ItemsSource).To(vm => vm.PreviousMatches);
        bindingSet.Bind(lastMatchesTextView).For(v => v.Text).To(vm => vm.LastMatchesText);
    }
}
