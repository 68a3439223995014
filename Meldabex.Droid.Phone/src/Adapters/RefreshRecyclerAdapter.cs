/*
 * A paging adapter whose holders are built by reflection. For each view type it inflates that
 * layout, then creates the holder class that the item template selector maps to that layout
 * resource.
 */
namespace Meldabex.Droid.Phone.Adapters;

using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Exceptions;
using MvvmCross.Logging;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Base.Adapters;

public class RefreshRecyclerAdapter : PagingMvxRecyclerAdapter
{
    ITypeByResourceTemplateSelector? _typeByResourceTemplateSelector;
    private ITypeByResourceTemplateSelector TypeByResourceTemplateSelector
    {
        // Resolved once and cached. It throws ArgumentException if the selector is not an
        // ITypeByResourceTemplateSelector, which first surfaces when a holder is created.
        get => _typeByResourceTemplateSelector 
            ?? (_typeByResourceTemplateSelector = (ItemTemplateSelector as ITypeByResourceTemplateSelector) 
            ?? throw new ArgumentException("ItemTemplateSelector must be ITypeByResourceTemplateSelector"));
    }

    public RefreshRecyclerAdapter(IMvxBindingContext context, RefreshViewModel viewModel, int headerLayout = HeaderLayoutNotUsed, int footerLayout = 2131492896, int noDataTemplateId = -1) : base(context, viewModel, headerLayout, footerLayout, false, noDataTemplateId)
    {
        // Registers the factory the base uses to create item holders.
        ItemViewHolderCreator = ViewHolderCreator;
    }

    private RecyclerView.ViewHolder ViewHolderCreator(ViewGroup group, int viewResource)
    {
        var context = new MvxAndroidBindingContext(group.Context, BindingContext?.LayoutInflaterHolder);
        var view = InflateViewForHolder(group, viewResource, context);
        // The view type serves as the layout resource, both for inflation and for looking up the
        // holder class.
        return (MvxRecyclerViewHolder)Activator.CreateInstance(TypeByResourceTemplateSelector.GetItemViewHolderTypeByResource(viewResource), view, context)!;
    }
}
