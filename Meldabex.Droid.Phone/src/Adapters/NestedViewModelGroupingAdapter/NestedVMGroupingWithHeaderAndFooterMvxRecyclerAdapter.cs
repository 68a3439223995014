/*
 * Wraps the nested grouping adapter's rows with an optional header row at position 0 and an
 * optional footer row at the last position. ItemCount adds one row for each extra that is in use.
 * When the base adapter has no rows, an extra is counted only if its ShowXWhenEmpty flag is set.
 * The header and footer layout ids are returned as their view types. OnCreateViewHolder recognises
 * those ids and inflates them with their own binding context, and OnBindViewHolder gives them the
 * adapter's data context. Every other row is shifted back by one when a header is used and then
 * handed to the base adapter.
 */
using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Meldabex.Droid.Phone.Adapters.NestedViewModelGroupingAdapter {
    public class NestedVMGroupingWithHeaderAndFooterMvxRecyclerAdapter : NestedVMGroupingMvxRecyclerAdapter {
        public bool UseHeader { get; set; }
        public bool UseFooter { get; set; }
        public bool ShowFooterWhenEmpty { get; set; }
        /// <summary>
        /// These two flags only matter when the base adapter has no rows; otherwise each header or
        /// footer in use is always shown.
        /// </summary>
        public bool ShowHeaderWhenEmpty { get; set; }

        // Можно установить обработчики действий (например установить обработчик клика по заголовку), чтобы не привязывать адаптер к конкретной контрол ячейке, 
        public Action<RecyclerView.ViewHolder> TuneHeaderOnCreate { get; set; }
        /// <summary>
        /// Both hooks run in OnCreateViewHolder right after a header or footer holder is built; a
        /// null hook is skipped.
        /// </summary>
        public Action<RecyclerView.ViewHolder> TuneFooterOnCreate { get; set; }

        private int headerLayout;
        private int footerLayout;

        /// <summary>
        /// A negative value is ignored. Any value of 0 or more is stored and also turns UseHeader
        /// on, so the layout id doubles as the header's view type.
        /// </summary>
        public int HeaderLayout {
            get => headerLayout;
            set {
                if (value >= 0) {
                    UseHeader = true;
                    headerLayout = value;
                }
            }
        }

        /// <summary>
        /// Same rule as HeaderLayout: a negative value leaves UseFooter and the stored id
        /// unchanged.
        /// </summary>
        public int FooterLayout {
            get => footerLayout;
            set {
                if (value >= 0) {
                    UseFooter = true;
                    footerLayout = value;
                }
            }
        }

        /// <summary>
        /// Passing -1 skips the setter, and the setter drops any other negative id, so only ids of
        /// 0 or more turn on a header or footer.
        /// </summary>
        public NestedVMGroupingWithHeaderAndFooterMvxRecyclerAdapter(InnerItemsProviderDelegate innerItemsProvider,
            INestedGroupMvxTemplateSelector groupWithHeaderTemplateSelector, IMvxBindingContext bindingContext,
            int headerLayout = -1, int footerLayout = -1) : base(innerItemsProvider, groupWithHeaderTemplateSelector, bindingContext) {
            // Устанавливаем по полю, чтобы определить присутствие хэдера или футера
            if (headerLayout != -1) {
                HeaderLayout = headerLayout;
            }
            if (footerLayout != -1) {
                FooterLayout = footerLayout;
            }
        }

        /// <summary>
        /// Handles the header and footer the same way as the other constructor, but the base is
        /// built from one section header layout instead of a template selector.
        /// </summary>
        public NestedVMGroupingWithHeaderAndFooterMvxRecyclerAdapter(InnerItemsProviderDelegate innerItemsProvider, int sectionHeaderLayout,
            IMvxBindingContext bindingContext, int headerLayout = -1, int footerLayout = -1)
            : base(innerItemsProvider, sectionHeaderLayout, bindingContext) {
            // Устанавливаем по полю, чтобы определить присутствие хэдера или футера
            if (headerLayout != -1) {
                HeaderLayout = headerLayout;
            }
            if (footerLayout != -1) {
                FooterLayout = footerLayout;
            }
        }

        /// <summary>
        /// Wraps an existing Java instance; the header and footer stay off until they are set.
        /// </summary>
        public NestedVMGroupingWithHeaderAndFooterMvxRecyclerAdapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) {
        }

        public override int ItemCount => CalculateItemCount();

        /// <summary>
        /// For example, 3 base rows with header and footer give 5. With 0 base rows, both extras in
        /// use and only ShowHeaderWhenEmpty set, the count is 1: the header alone.
        /// </summary>
        private int CalculateItemCount() {
            var defItemCount = base.ItemCount; // Таким образом получаем self.Count
            if (defItemCount == 0) {
                if (ShowFooterWhenEmpty) {
                    defItemCount += UseFooter ? 1 : 0;
                }
                if (ShowHeaderWhenEmpty) {
                    defItemCount += UseHeader ? 1 : 0;
                }
            } else {
                defItemCount += (UseFooter ? 1 : 0) + (UseHeader ? 1 : 0);
            }
            return defItemCount;
        }

        /// <summary>
        /// Does not check UseHeader, so callers must test it first.
        /// </summary>
        protected virtual bool IsHeaderPosition(int position) {
            return position == 0 && (ShowHeaderWhenEmpty || base.ItemCount > 0);
        }

        /// <summary>
        /// Compares against the overridden ItemCount, so the footer is the last row counting the
        /// extras. For example, 3 base rows with header and footer put it at 4.
        /// </summary>
        protected virtual bool IsFooterPosition(int position) {
            return position == ItemCount - 1 && (ShowFooterWhenEmpty || base.ItemCount > 0);
        }

        /// <summary>
        /// Maps an adapter row to a base row: with a header, row 1 becomes base row 0; without one,
        /// rows pass through unchanged. Callers filter out header and footer rows before calling
        /// this.
        /// </summary>
        protected virtual int PositionWithOffset(int viewPosition) {
            if (!UseHeader) return viewPosition;
            return viewPosition - 1;
        }

        public override int GetItemViewType(int position) {
            if (UseHeader && IsHeaderPosition(position))
                return HeaderLayout;
            if (UseFooter && IsFooterPosition(position))
                return FooterLayout;

            return base.GetItemViewType(PositionWithOffset(position));
        }

        /// <summary>
        /// Routes by view type alone: any type equal to a header or footer layout id in use is
        /// inflated here, so base view types must not reuse those ids. If both ids are equal, the
        /// holder is tuned as a header.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) {
            if ((UseFooter && viewType == footerLayout)
                || (UseHeader && viewType == headerLayout)) {
                // Each header or footer holder gets its own binding context, built from the
                // parent's Context and the adapter's inflater holder.
                var bindingContext = new MvxAndroidBindingContext(parent.Context, _bindingContext.LayoutInflaterHolder);

                // The holder keeps this blank view if inflation throws, because the exception is
                // caught below and the empty view is used instead.
                var view = new View(parent.Context);
                
                try {
                    view = bindingContext.BindingInflate(viewType, parent, false);
                } catch(Exception ex) {
                    ex.BuildAllMessagesAndStackTrace();
                }

                var vh = new MvxRecyclerViewHolder(view, bindingContext);
                if (UseHeader && viewType == headerLayout) {
                    TuneHeaderOnCreate?.Invoke(vh);
                } else {
                    TuneFooterOnCreate?.Invoke(vh);
                }
                return vh;
            }

            return base.OnCreateViewHolder(parent, viewType);
        }

        /// <summary>
        /// Header and footer holders bind to the adapter binding context's DataContext, not to a
        /// row item. The cast relies on OnCreateViewHolder having built them as
        /// MvxRecyclerViewHolder.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) {
            if ((UseFooter && IsFooterPosition(position))
                || UseHeader && IsHeaderPosition(position)) {
                ((IMvxRecyclerViewHolder)holder).DataContext = _bindingContext.DataContext;
            } else {
                // В итоге будет вызван BindVH(Holder, Object)
                base.OnBindViewHolder(holder, PositionWithOffset(position));
            }
        }
    }
}
