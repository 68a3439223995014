/*
 * A recycler adapter that resolves view types and holder classes through a template selector. For
 * each view type it inflates a view and creates the holder by reflection from the class the
 * selector names, passing a fresh binding context. Holders that host nested lists share one
 * recycled view pool, whose per-type limit grows with each such holder created. Data-set
 * notifications are posted to the main thread.
 */
namespace Meldabex.Droid.Phone.Adapters;

using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Microsoft.AppCenter.Crashes;
using MvvmCross.ViewModels;
using Microsoft.Maui.ApplicationModel;
using System.Collections.Specialized;

public class RecycleViewBindableAdapter : MvxRecyclerAdapter
{
    private RecyclerView.RecycledViewPool? viewPool;
    /// <summary>
    /// Created lazily when the first nested holder appears, then shared by all of them so inner
    /// rows can be reused across parent cards.
    /// </summary>
    private RecyclerView.RecycledViewPool ViewPool => viewPool ??= new RecyclerView.RecycledViewPool();

    /// <summary>
    /// Running sum of RecycledViewsVisibleCount for each view type across every nested holder
    /// created. It is used as the pool limit for that type.
    /// </summary>
    readonly Dictionary<int, int> maxRecycledViewsCount = new Dictionary<int, int>();

    public RecycleViewBindableAdapter() : base() { }

    public RecycleViewBindableAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext) { }

    public RecycleViewBindableAdapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

    public override int GetItemViewType(int position)
    {
        var item = GetItem(position);
        int type = -1;
        try
        {
            // A NullReferenceException here, for example when no selector is set, is reported with
            // the position, and the row gets view type -1.
            type = ItemTemplateSelector.GetItemViewType(item);
        }
        catch(NullReferenceException ex)
        {
            Crashes.TrackError(ex, properties: new Dictionary<string, string>
            {
                { "position", position.ToString() }
            });
        }
        return type;
    }

    public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
    {
        var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);

        if (ItemTemplateSelector is not ITemplateSelector templateSelector)
            throw new ArgumentNullException("ItemTemplateSelector must implement ITemplateSelector");

        var view = InflateViewForHolder(parent, viewType, itemBindingContext, templateSelector);
        InitView(view);

        // The holder class needs a constructor taking the view and the binding context, or
        // CreateInstance throws.
        var vh = Activator.CreateInstance(templateSelector.GetItemViewHolderType(viewType), view, itemBindingContext) as MvxRecyclerViewHolder;

        if (vh is null)
            throw new ArgumentNullException("ViewHolder is not found");

        if(vh is INestedCardViewHolder nestedHolder)
        {
            maxRecycledViewsCount.TryGetValue(viewType, out int count);
            // Example: two nested holders of the same type that each show 4 rows raise the limit
            // from 4 to 8.
            maxRecycledViewsCount[viewType] = count + nestedHolder.RecycledViewsVisibleCount;
            ViewPool.SetMaxRecycledViews(viewType, maxRecycledViewsCount[viewType]);
            nestedHolder.SetRecycledViewPool(ViewPool);
        }

        return vh;
    }

    private View InflateViewForHolder(ViewGroup parent, int viewType, MvxAndroidBindingContext itemBindingContext, ITemplateSelector templateSelector)
    {
        return base.InflateViewForHolder(parent, viewType, itemBindingContext);
    }

    protected virtual void InitView(View view)
    {
    }

    public override void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
    {
        // The refresh is posted, not run inline, so changes raised off the UI thread reach the
        // RecyclerView on the main thread. It therefore runs after this method returns.
        MainThread.BeginInvokeOnMainThread(() => base.NotifyDataSetChanged(e));
    }
}
