/*
 * Each time a non-null items source is set, reports the index of the first selected group item
 * through ItemsChanged.
 */
namespace Meldabex.Droid.Phone.Adapters;

using Android.Content;
using Android.Graphics;
using Android.Provider;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Tables.Items;
using Meldabex.Droid.Phone.Base.Extentions;

public class PartWidthRecyclerViewBindableAdapter : RecycleViewBindableAdapter
{
    private static readonly int StartCardInsetFromParent = 10.DpToPx();
    private static readonly int EndCardInsetFromParent = 35.DpToPx();

    private readonly RecyclerView parent;

    public System.Action<int>? ItemsChanged { get; set; }

    public override System.Collections.IEnumerable? ItemsSource 
    { 
        get => base.ItemsSource;
        set
        {
            base.ItemsSource = value;

            if(base.ItemsSource is not null)
            {
                int itemPos = -1;
                // Only an observable collection of TTGroupItemVm is searched. Any other source
                // type, or a source with no selected item, reports -1.
                var col = ItemsSource as MvvmCross.ViewModels.MvxObservableCollection<Meldabex.Core.ViewModels.Tables.Items.TTGroupItemVm>;
                Meldabex.Core.ViewModels.Tables.Items.TTGroupItemVm? vm = col?.FirstOrDefault(x => x.IsSelected);
                if(vm is not null)
                {
                    itemPos = col!.IndexOf(vm);
                }
                // ItemsChanged has to be assigned before the source is bound, or the report for
                // that source is not delivered.
                ItemsChanged?.Invoke(itemPos);
            }
        }
    }

    public PartWidthRecyclerViewBindableAdapter(RecyclerView parent, IMvxAndroidBindingContext bindingContext) : base(bindingContext)
    {
        this.parent = parent;
    }
}
