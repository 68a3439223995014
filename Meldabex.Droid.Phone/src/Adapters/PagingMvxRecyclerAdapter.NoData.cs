namespace Meldabex.Droid.Phone.Adapters;

using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Extensions;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels;

/// <summary>
/// The no-data row: while the list is empty and the view model is not loading, the
/// NoDataTemplateId layout stands in place of the items (after a header shown when empty), bound
/// to the view model. The list is refreshed whole when the row comes or goes.
/// </summary>
public partial class PagingMvxRecyclerAdapter
{
    private bool _showsNoDataRow;

    /// <summary>
    /// The layout shown when the list is empty; -1 means none.
    /// </summary>
    public int NoDataTemplateId { get; private set; } = -1;

    private bool NoDataDue => NoDataTemplateId >= 0
        && _vm?.Loading != true
        && (ItemsSource == null || ItemsSource.Count() == 0);

    private int NoDataPosition => UseHeader && ShowHeaderWhenEmpty ? 1 : 0;

    private void InitNoDataRow(int noDataTemplateId)
    {
        if (noDataTemplateId < 0)
            return;

        NoDataTemplateId = noDataTemplateId;
        _showsNoDataRow = NoDataDue;
        if (_vm != null)
            _vm.PropertyChanged += OnNoDataViewModelPropertyChanged;
    }

    private void OnNoDataViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(RefreshViewModel.Loading))
            UpdateNoDataRow();
    }

    /// <summary>
    /// Refreshes the whole list when the no-data row comes or goes; tells whether it did.
    /// </summary>
    private bool UpdateNoDataRow()
    {
        if (NoDataTemplateId < 0 || _showsNoDataRow == NoDataDue)
            return false;

        _showsNoDataRow = !_showsNoDataRow;
        NotifyDataSetChanged();
        return true;
    }

    protected override void SetItemsSource(IEnumerable value)
    {
        base.SetItemsSource(value);
        UpdateNoDataRow();
    }

    public override void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
    {
        if (!UpdateNoDataRow())
            base.NotifyDataSetChanged(e);
    }

    public override int ItemCount => base.ItemCount + (_showsNoDataRow ? 1 : 0);

    public override int GetItemViewType(int position)
    {
        if (!_showsNoDataRow)
            return base.GetItemViewType(position);

        if (position == NoDataPosition)
            return NoDataTemplateId;

        return base.GetItemViewType(position > NoDataPosition ? position - 1 : position);
    }

    public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
    {
        if (NoDataTemplateId < 0 || viewType != NoDataTemplateId)
            return base.OnCreateViewHolder(parent, viewType);

        var context = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
        return new NoDataViewHolder(context.BindingInflate(viewType, parent, false), context);
    }

    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
    {
        if (holder is NoDataViewHolder noDataHolder)
        {
            noDataHolder.DataContext = BindingContext.DataContext;
            return;
        }

        base.OnBindViewHolder(holder, _showsNoDataRow && position > NoDataPosition ? position - 1 : position);
    }

    protected class NoDataViewHolder : MvxRecyclerViewHolder
    {
        public NoDataViewHolder(View itemView, IMvxAndroidBindingContext bindingContext)
            : base(itemView, bindingContext)
        {
        }
    }
}
