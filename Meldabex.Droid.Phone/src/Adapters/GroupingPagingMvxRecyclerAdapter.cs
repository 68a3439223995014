/*
 * Inserts group title rows into a paged MvvmCross recycler list. Whenever the items source is
 * replaced or raises a collection change, a grouping delegate runs over the whole source. It
 * returns each header object paired with the adapter row that header should occupy. Row counts,
 * view types and bindings then treat those rows as titles. Every other row is mapped back to its
 * source position by subtracting the headers that sit above it, and any change is sent to the list
 * as a full reset because header rows can move.
 */
namespace Meldabex.Droid.Phone.Adapters;

using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels;
using System.Collections;
using System.Linq;
using System.Collections.Specialized;
using MvvmCross.Binding.Extensions;
using System.Diagnostics.CodeAnalysis;

public class GroupingPagingMvxRecyclerAdapter<T> : PagingMvxRecyclerAdapter where T : class
{
    protected int _groupTitleLayout;
    /// <summary>
    /// Header objects paired with their row positions in the combined list, where positions count
    /// the header rows themselves. This is null when the source is null or empty.
    /// </summary>
    protected List<KeyValuePair<T, int>>? _headersAndPositions;

    protected GroupingKeyPositionSelectorDelegate _groupingDelegate;


    /// <summary>
    /// Computes the headers for the given source. The positions it returns must be rows in the
    /// combined list, since lookups compare them directly with adapter positions.
    /// </summary>
    public delegate List<KeyValuePair<T, int>>? GroupingKeyPositionSelectorDelegate(IEnumerable itemsSource);

    /// <summary>
    /// Adds one row per header to whatever the base already counts.
    /// </summary>
    public override int ItemCount => base.ItemCount + (_headersAndPositions?.Count ?? 0);

    public override IEnumerable ItemsSource
    {
        get => base.ItemsSource;

        set
        {
            base.ItemsSource = value;
            // Headers are recomputed right after the base takes the new source, so counts and
            // positions agree before the list next asks for them.
            OnCollectionChaged();
        }
    }

    public GroupingPagingMvxRecyclerAdapter(
        GroupingKeyPositionSelectorDelegate groupingDelegate,
        IMvxBindingContext bindingContext,
        RefreshViewModel vm,
        int groupTitleLayout = 2131493087
    ) : base(bindingContext, vm, HeaderLayoutNotUsed, isTablet: false)
    {
        _groupTitleLayout = groupTitleLayout;
        _groupingDelegate = groupingDelegate;
    }

    private void OnCollectionChaged()
    {
        if (ItemsSource != null && ItemsSource.Count() > 0)
        {
            _headersAndPositions = _groupingDelegate(ItemsSource);
        }
        else
        {
            _headersAndPositions = null;
        }
    }

    protected override void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Headers are rebuilt before the base handler runs, so the refresh that handler triggers
        // already sees the new header positions.
        OnCollectionChaged();
        base.OnItemsSourceCollectionChanged(sender, e);
    }

    /// <summary>
    /// Headers are rebuilt on every change and a new page may bring its own headers, so a source
    /// range maps to no fixed run of rows: the whole list is refreshed.
    /// </summary>
    public override void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
        => base.NotifyDataSetChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

    /// <summary>
    /// Inflates the title layout named by viewType with its own binding context. If inflation
    /// throws, the holder is built around a plain empty View instead, so the list still receives a
    /// holder.
    /// </summary>
    protected virtual RecyclerView.ViewHolder CreateSectionTitleHolder(ViewGroup parent, int viewType)
    {
        var itemBindingContext = new MvxAndroidBindingContext(parent.Context, base.BindingContext.LayoutInflaterHolder);
        var itemView = new View(parent.Context);
        try
        {
            itemView = itemBindingContext.BindingInflate(viewType, parent, false);
        }
        catch(Exception ex)
        {
            ex.BuildAllMessagesAndStackTrace();
        }
        return new SectionTitleViewHolder(itemView, itemBindingContext);
    }

    protected class SectionTitleViewHolder : MvxRecyclerViewHolder
    {
        public SectionTitleViewHolder(View itemView, IMvxAndroidBindingContext bindingContext) : base(itemView, bindingContext)
        {
        }
    }

    /// <summary>
    /// Maps an adapter row to a source index by subtracting the headers placed strictly before it.
    /// Example: with headers at rows 0 and 4, row 5 has two headers above it and maps to source
    /// index 3.
    /// </summary>
    protected virtual int GetSourcePosition(int position)
    {
        if(_headersAndPositions == null || _headersAndPositions.Count() == 0)
        {
            return position;
        }

        return position - (_headersAndPositions?.Where(t => t.Value < position).Count() ?? 0);
    }

    /// <summary>
    /// Binds the header object registered at this exact row. With no match, FirstOrDefault yields a
    /// default pair, so the DataContext becomes null.
    /// </summary>
    protected virtual void BindSectionTitleHolder(RecyclerView.ViewHolder holder, int position)
    {
        ((IMvxRecyclerViewHolder)holder).DataContext = _headersAndPositions?.FirstOrDefault(t => t.Value == position).Key;
    }

    protected virtual bool IsSectionTitlePosition(int position)
    {
        return _headersAndPositions?.Any(t => t.Value == position) ?? false;
    }

    /// <summary>
    /// Header rows report the title layout id as their view type, which OnCreateViewHolder matches
    /// to build a title holder. Other rows ask the base using their shifted source index.
    /// </summary>
    public override int GetItemViewType(int position)
    {
        if(IsSectionTitlePosition(position))
        {
            return _groupTitleLayout;
        }
        return base.GetItemViewType(GetSourcePosition(position));
    }

    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
    {
        // Dispatch goes by holder type rather than by position, and title holders come only from
        // CreateSectionTitleHolder.
        if(holder is SectionTitleViewHolder)
        {
            BindSectionTitleHolder(holder, position);
        }
        else 
        {
            base.OnBindViewHolder(holder, GetSourcePosition(position));
        }
    }

    public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
    {
        // The title layout id doubles as a view type, so it must differ from every item view type
        // the base returns.
        if(viewType == _groupTitleLayout)
        {
            return CreateSectionTitleHolder(parent, viewType);
        }
        return base.OnCreateViewHolder(parent, viewType);
    }
}
