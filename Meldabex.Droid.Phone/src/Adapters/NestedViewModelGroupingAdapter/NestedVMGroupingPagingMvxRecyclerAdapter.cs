/*
 * Adds paging to the grouped adapter with header and footer: when a row's item is looked up for a
 * position near the end of the list, it asks the supplied RefreshViewModel to load more. Both view
 * type lookup and binding fetch the item, so scrolling close to the end is what starts the
 * request. The view model's CanLoadMore, LoadingMore and MoreCommand gate repeat calls while a
 * load is running or when nothing is left.
 */
using AndroidX.RecyclerView.Widget;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using Meldabex.Core.ViewModels;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;

namespace Meldabex.Droid.Phone.Adapters.NestedViewModelGroupingAdapter
{
    public class NestedVMGroupingPagingMvxRecyclerAdapter : NestedVMGroupingWithHeaderAndFooterMvxRecyclerAdapter
    {
        /// <summary>
        /// May be null, in which case GetItem never triggers loading.
        /// </summary>
        protected RefreshViewModel _vm;

        /// <summary>
        /// На каком итеме запрашиваем подгрузку записей. Спользует со смещением от конца списка.
        /// Например 4 - запросим подгрузку (для пейджинга) когда будет отображено 4 итема с конца
        /// </summary>
        public int LoadMoreOffset { get; set; } = 1;

        /// <summary>
        /// Forwards the provider, selector, binding context and layouts to the base adapter, and
        /// keeps the view model for the paging checks.
        /// </summary>
        public NestedVMGroupingPagingMvxRecyclerAdapter(RefreshViewModel vm,
                                                        InnerItemsProviderDelegate innerItemsProvider,
                                                        INestedGroupMvxTemplateSelector groupWithHeaderTemplateSelector,
                                                        IMvxBindingContext bindingContext,
                                                        int headerLayout = -1,
                                                        int footerLayout = Resource.Layout.list_fotter) : base(innerItemsProvider,
                                                                                                               groupWithHeaderTemplateSelector,
                                                                                                               bindingContext,
                                                                                                               headerLayout,
                                                                                                               footerLayout)
        {
            _vm = vm;
        }

        public NestedVMGroupingPagingMvxRecyclerAdapter(RefreshViewModel vm,
                                                        InnerItemsProviderDelegate innerItemsProvider,
                                                        int sectionHeaderLayout,
                                                        IMvxBindingContext bindingContext,
                                                        int headerLayout = -1,
                                                        int footerLayout = Resource.Layout.list_fotter) : base(innerItemsProvider,
                                                                                                               sectionHeaderLayout,
                                                                                                               bindingContext,
                                                                                                               headerLayout,
                                                                                                               footerLayout)
        {
            _vm = vm;
        }

        /// <summary>
        /// JNI constructor; it leaves _vm null, so paging stays off for an instance created this
        /// way.
        /// </summary>
        public NestedVMGroupingPagingMvxRecyclerAdapter(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override object GetItem(int viewPosition)
        {
            if (_vm != null)
            {
                // Header and footer rows are taken out of the comparison. For example, with
                // ItemCount 20, no header, a footer and LoadMoreOffset 1, the threshold is 20 - 1
                // - 1 = 18, so positions 18 and above trigger a load. With a header as well,
                // position 17 already does.
                bool anyItemOrHeader = viewPosition + (UseHeader ? 1 : 0) >= ItemCount - LoadMoreOffset - (UseFooter ? 1 : 0);
                // Skips when nothing is left, when a load is already under way or when the command
                // refuses, so repeated lookups of the same rows do not start duplicate loads.
                if (anyItemOrHeader && _vm.CanLoadMore && !_vm.LoadingMore && (_vm.MoreCommand?.CanExecute() ?? false))
                {
                    _vm.MoreCommand?.Execute();
                }
            }

            // The item is returned unchanged whether or not a load was started.
            return base.GetItem(viewPosition);
        }
    }
}
