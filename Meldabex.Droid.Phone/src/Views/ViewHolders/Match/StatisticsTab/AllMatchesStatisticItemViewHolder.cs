using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Items.Statistics.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.StatisticsTab;

/// <summary>
/// One head-to-head result kind (wins, draws, losses): its title, its count and its share of all
/// games in percent.
/// </summary>
public class AllMatchesStatisticItemViewHolder : CardViewHolder<AllMatchesStatisticItemViewModel>
{
    private TextView titleTextView;
    private TextView valueTextView;
    private TextView percentTextView;

    public AllMatchesStatisticItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context) { }

    /// <summary>
    /// Write-only target for the binding: the share is shown rounded, e.g. 37.5 gives "38%".
    /// </summary>
    public float Percent
    {
        set => percentTextView.Text = $"{value:0}%";
    }

    protected override void DoInit(View view)
    {
        base.DoInit(view);

        titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
        valueTextView = view.FindViewById<TextView>(Resource.Id.valueTextView);
        percentTextView = view.FindViewById<TextView>(Resource.Id.percentTextView);
    }

    protected override void BindData()
    {
        using var bindingSet = CreateBindingSet();

        bindingSet.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
        bindingSet.Bind(valueTextView).For(v => v.Text).To(vm => vm.Value);
        bindingSet.Bind(this).For(nameof(Percent)).To(vm => vm.Percent);
    }
}
