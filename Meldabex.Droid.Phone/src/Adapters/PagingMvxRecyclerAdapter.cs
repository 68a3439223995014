/*
 * Fires the view model's load-more command when the list asks for an item near the end of the
 * source, so that paging follows scrolling.
 */
namespace Meldabex.Droid.Phone.Adapters;

using System.Windows.Input;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Extensions;
using Meldabex.Core.ViewModels;
using Meldabex.Droid.Phone.Base.Adapters;

public partial class PagingMvxRecyclerAdapter : MvxRecyclerAdapterWithHeaderAndFooter
{
    protected RefreshViewModel _vm;

    public int LoadMoreOffset { get; set; } = 1;

    public PagingMvxRecyclerAdapter(IMvxBindingContext bindingContext, RefreshViewModel vm, int headerLayout = HeaderLayoutNotUsed, int footerLayout = 2131492896, bool isTablet = false, int noDataTemplateId = -1) : base(bindingContext, headerLayout, footerLayout, isTablet)
    {
        _vm = vm;
        InitNoDataRow(noDataTemplateId);
    }

    public override object? GetItem(int viewPosition)
    {
        // The threshold is the source count minus LoadMoreOffset, minus one more when a footer is
        // used. Example: 20 items, offset 1 and a footer give 18, so positions 18 and above
        // request more. With a null source the threshold is null and the comparison is false.
        var itemsCount = (ItemsSource?.Count() - LoadMoreOffset - (UseFooter ? 1 : 0));
        if(viewPosition >= itemsCount &&
            _vm.CanLoadMore && !_vm.LoadingMore && 
            _vm.MoreCommand is ICommand command && command.CanExecute(null))
        {
            _vm.MoreCommand?.Execute();
        }
        return base.GetItem(viewPosition);
    }
}
