/*
 * Wraps an MvvmCross RecyclerView adapter with an optional header row and an optional footer row,
 * placed around the bound items. A header shifts every item down by one adapter position.
 * ItemCount, GetItemViewType, OnBindViewHolder and the GetViewPosition overrides all apply that
 * shift between adapter positions and ItemsSource positions. A header or footer uses its layout id
 * as its view type, and OnCreateViewHolder compares view types against those ids to decide which
 * holder to build. Collection change events are turned into RecyclerView range notifications
 * through the shifted positions. Header and footer holders are bound to the adapter's own
 * DataContext, not to an item.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Extensions;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Exceptions;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Meldabex.Droid.Phone.Base.Adapters
{
	public class MvxRecyclerAdapterWithHeaderAndFooter : MvxRecyclerAdapter
	{
		/// <summary>
		/// Signature of the per-bind hook, which receives the holder and its raw adapter position.
		/// </summary>
		public delegate void TuneHolderDelegate(RecyclerView.ViewHolder viewHolder,int position);

        public const int HeaderLayoutNotUsed = -1;
        public const int FooterLayoutNotUsed = -1;


        public bool UseHeader { get; set; }
        public bool UseFooter { get; set; }

        public bool ShowFooterWhenEmpty { get; set; }
        public bool ShowHeaderWhenEmpty{ get; set; }

        public Action<RecyclerView.ViewHolder, int> ItemViewHolderBinder { get; set; }

        public Func<ViewGroup, int, RecyclerView.ViewHolder> ItemViewHolderCreator { get; set; }
        
        public TuneHolderDelegate TuneHolderOnBind { get; set; }

        private int headerLayout;

	    /// <summary>
	    /// Negative values are ignored. Any value of 0 or more also switches UseHeader on, so the
	    /// header can be turned off afterwards only through UseHeader.
	    /// </summary>
	    public int HeaderLayout
        {
            get => headerLayout;
            set
            {
                if (value < 0)
                    return;

                this.UseHeader = true;
                this.headerLayout = value;
            }
        }

        private int footerLayout;
	    /// <summary>
	    /// Same rule as HeaderLayout: a negative value is ignored, and a value of 0 or more also
	    /// sets UseFooter.
	    /// </summary>
	    public int FooterLayout
        {
            get => footerLayout;
            set
            {
                if (value < 0)
                    return;

                this.UseFooter = true;
                this.footerLayout = value;
            }
        }

        public Action<View> TuneHeaderView { get; set; }
        public Action<View> TuneFooterView { get; set; }

        public MvxRecyclerAdapterWithHeaderAndFooter(IMvxBindingContext bindingContext,
            int headerLayout = HeaderLayoutNotUsed, 
            int footerLayout = FooterLayoutNotUsed,
            bool isTablet=false,
            bool useFooter = true) : this(bindingContext)
        {
            // Only ids above -1 are applied, so the default arguments leave the header and footer
            // unused.
            if (headerLayout > HeaderLayoutNotUsed)
                HeaderLayout = headerLayout;

            if (footerLayout > FooterLayoutNotUsed)
                FooterLayout = footerLayout;

            // useFooter false keeps the footer off even when a footer layout is given.
            if (!useFooter)
                UseFooter = false;
        }

        public MvxRecyclerAdapterWithHeaderAndFooter(IMvxBindingContext bindingContext):base((IMvxAndroidBindingContext)bindingContext)
        {
        }

        protected virtual bool IsHeaderPosition(int position)
        {
            // Position 0 counts as the header only when items exist or ShowHeaderWhenEmpty is set.
            return position == 0 && (ShowHeaderWhenEmpty || this.ItemsSource.Count() > 0);
            
        }

        protected virtual bool IsFooterPosition(int position)
        {
            // The footer follows the last item. With 3 items and a header it sits at 4, because
            // the items fill 1 to 3.
            return position == ItemsSource.Count() + (UseHeader ? 1 : 0);
        }

        public override int ItemCount
        {
            get
            {
	            // With items present, each enabled header and footer adds one row, so 3 items with
	            // both make 5. When the list is empty, a row is added only if its Use flag and its
	            // ShowWhenEmpty flag are both set.
	            int count = this.ItemsSource.Count();
                if (count > 0)
                {
                    count += (UseFooter ? 1 : 0) + (UseHeader ? 1 : 0);
                }
                else
                {
                    if (ShowFooterWhenEmpty)
                    {
                        count += UseFooter ? 1 : 0;
                    }

                    if (ShowHeaderWhenEmpty)
                    {
                        count += UseHeader ? 1 : 0;
                    }
                }

                return count;
            }
        }

        public override int GetItemViewType(int position)
        {
            // Header and footer return their layout ids as view types. Any other position is
            // shifted back by the header offset before the base looks up the item's type.
            if (UseHeader && IsHeaderPosition(position))
                return HeaderLayout;
            else if (UseFooter && IsFooterPosition(position))
                return FooterLayout;

            return base.GetItemViewType(position - (UseHeader ? 1 : 0));
        }

        public override void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
        {
	        try
	        {
		        // Every branch maps ItemsSource indexes to adapter positions through
		        // GetViewPosition, which adds the header offset.
		        switch (e.Action)
		        {
                    case NotifyCollectionChangedAction.Add:
                        {
                            // When the first new item is itself a sequence, the range starts at
                            // the position of that sequence's first element, and its length is the
                            // number of elements in it.
                            var list = e.NewItems[0] as System.Collections.Generic.IEnumerable<object>;
                            if (list != null)
                            {
                                var item = list.FirstOrDefault();
                                var position = this.GetViewPosition(item);
                                this.NotifyItemRangeInserted(position, list.Count());
                            }
                            else
                            {
                                this.NotifyItemRangeInserted(this.GetViewPosition(e.NewStartingIndex), e.NewItems.Count);
                            }

                            break;
                        }
                    case NotifyCollectionChangedAction.Move:
                        // Each moved item is reported as its own move, from its old shifted
                        // position to its new one.
                        for (int i = 0; i < e.NewItems.Count; i++)
                        {
                            NotifyItemMoved(this.GetViewPosition(e.OldStartingIndex + i), this.GetViewPosition(e.NewStartingIndex + i));
                        }

                        break;
                    case NotifyCollectionChangedAction.Replace:
                        NotifyItemRangeChanged(this.GetViewPosition(e.NewStartingIndex), e.NewItems.Count);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        NotifyItemRangeRemoved(this.GetViewPosition(e.OldStartingIndex), e.OldItems.Count);
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        NotifyDataSetChanged();
                        break;
                }
            }
            catch (Exception exception)
            {
                // Any exception thrown while notifying is caught and logged at Trace level, so the
                // caller never sees it.
                Mvx.IoCProvider.Resolve<ILogger>()
                    .Log(LogLevel.Trace, "Exception masked during Adapter RealNotifyDataSetChanged {0}. Are you trying to update your collection from a background task? See http://goo.gl/0nW0L6", exception.ToLongString());
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Header and footer holders get the whole binding DataContext. Item holders get the
            // position minus the header offset, either through the base or through
            // ItemViewHolderBinder when one is set.
            if (UseHeader && holder is HeaderViewHolder)
            {
                ((HeaderViewHolder) holder).DataContext = BindingContext.DataContext;
            }
            else if (UseFooter && holder is FooterViewHolder)
            {
                ((FooterViewHolder) holder).DataContext = BindingContext.DataContext;
            }
            else if (ItemViewHolderBinder == null)
            {
                base.OnBindViewHolder(holder, position - (UseHeader ? 1 : 0));
            }
            else
            {
                ItemViewHolderBinder(holder, position - (UseHeader ? 1 : 0));
            }

            // TuneHolderOnBind receives the unshifted adapter position, including for header and
            // footer rows.
            TuneHolderOnBind?.Invoke(holder, position);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Because view types are compared with the layout ids, an item view type equal to the
            // footer or header id gets a footer or header holder.
            if (UseFooter && viewType == footerLayout)
                return CreateFooterViewHolder(parent, viewType);

            if (UseHeader && viewType == headerLayout)
                return CreateHeaderViewHolder(parent, viewType);

            RecyclerView.ViewHolder v = null;

            if (ItemViewHolderCreator == null)
            {
                try
                {
                    // If creation throws, the exception goes to BuildAllMessagesAndStackTrace and
                    // v keeps its null value.
                    v = base.OnCreateViewHolder(parent, viewType);
                }
                catch (Exception e)
                {
                    e.BuildAllMessagesAndStackTrace();
                }
            }
            else
            {
                try
                {
                    v = ItemViewHolderCreator(parent, viewType);
                }
                catch (Exception e)
                {
                    e.BuildAllMessagesAndStackTrace();
                }
            }

            return v;

        }

        protected virtual RecyclerView.ViewHolder CreateFooterViewHolder(ViewGroup parent, int viewType)
        {

            // Each footer gets its own binding context, which shares the adapter's
            // LayoutInflaterHolder.
            var ctx = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);

            // This blank view is what remains if inflation throws.
            var view = new View(parent.Context);

            try
            {
                view = ctx.BindingInflate(viewType, parent, false);
            }
            catch (Exception e)
            {
                e.BuildAllMessagesAndStackTrace();
            }


            // TuneFooterView sees the view before it is wrapped in the holder.
            TuneFooterView?.Invoke(view);
            return new FooterViewHolder(view, ctx);
        }

        protected virtual RecyclerView.ViewHolder CreateHeaderViewHolder(ViewGroup parent, int viewType)
        {
            var ctx = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);

            var view = new View(parent.Context);

            try
            {
                // Same pattern as the footer: a separate binding context, a blank-view fallback,
                // then TuneHeaderView.
                view = ctx.BindingInflate(viewType, parent, false);
            }
            catch (Exception e)
            {
                e.BuildAllMessagesAndStackTrace();
            }

            TuneHeaderView?.Invoke(view);

            return new HeaderViewHolder(view, ctx);
        }


        protected override int GetViewPosition(object item)
        {
            // Both GetViewPosition overloads add one when a header is used, turning ItemsSource
            // positions into adapter positions.
            return base.GetViewPosition(item) + (UseHeader ? 1 : 0);
        }

        protected override int GetViewPosition(int itemsSourcePosition)
        {
            return base.GetViewPosition(itemsSourcePosition) + (UseHeader ? 1 : 0);
        }

        /// <summary>
        /// These holder types add nothing over MvxRecyclerViewHolder. OnBindViewHolder uses them
        /// only to tell header and footer rows apart from item rows by type.
        /// </summary>
        protected class FooterViewHolder : MvxRecyclerViewHolder
        {
            public FooterViewHolder(View itemView, IMvxAndroidBindingContext bindingContext)
                : base(itemView, bindingContext)
            {
            }
        }
    
        protected class HeaderViewHolder : MvxRecyclerViewHolder
        {
            public HeaderViewHolder(View itemView, IMvxAndroidBindingContext bindingContext)
                : base(itemView, bindingContext)
            {
            }
        }
    }
}
