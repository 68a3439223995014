using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Meldabex.Droid.Phone.Adapters.FlatGroupAdapter
{
    /// <summary>
    /// A list of groups shown flat: each group (an item of ItemsSource) becomes its header row
    /// (when HasHeader says so), the rows of its items (itemsSelector), and its footer row (when
    /// HasFooter says so). Headers and footers are bound to the group, item rows to their item.
    /// The layouts come from the template selector, or are the item and header layouts given.
    /// </summary>
    public class FlatGroupMvxAdapter : MvxRecyclerAdapter
    {
        private enum RowKind
        {
            Header,
            Item,
            Footer
        }

        private sealed class Row
        {
            public RowKind Kind;
            public object DataContext;
            public bool First;
            public bool Last;
        }

        private readonly Func<object, IEnumerable> _itemsSelector;
        private readonly IFlatGroupMvxTemplateSelector _templateSelector;
        private readonly int _headerTemplateId;
        private List<Row> _rows;

        public FlatGroupMvxAdapter(Func<object, IEnumerable> itemsSelector, IFlatGroupMvxTemplateSelector templateSelector, IMvxBindingContext bindingContext)
            : base(bindingContext as IMvxAndroidBindingContext)
        {
            _itemsSelector = itemsSelector;
            _templateSelector = templateSelector;
            _headerTemplateId = -1;
        }

        public FlatGroupMvxAdapter(Func<object, IEnumerable> itemsSelector, IMvxBindingContext bindingContext, int itemTemplateId, int headerTemplateId = -1)
            : base(bindingContext as IMvxAndroidBindingContext)
        {
            _itemsSelector = itemsSelector;
            _headerTemplateId = headerTemplateId;
            ItemTemplateId = itemTemplateId;
        }

        /// <summary>Whether the group gets a header row; none by default.</summary>
        public Func<object, bool> HasHeader { get; set; }

        /// <summary>Whether the group gets a footer row; none by default.</summary>
        public Func<object, bool> HasFooter { get; set; }

        /// <summary>Runs when an item row is bound: whether it is the first and the last of its group.</summary>
        public Action<bool, bool, RecyclerView.ViewHolder> TuneSectionItemOnBind { get; set; }

        /// <summary>Runs when a footer row is bound: whether its group is the first and the last group.</summary>
        public Action<bool, bool, RecyclerView.ViewHolder> TuneSectionFooterOnBind { get; set; }

        /// <summary>Runs once for each holder made, with its view type (the row's layout).</summary>
        public Action<RecyclerView.ViewHolder, int> TuneViewHolderOnCreate { get; set; }

        public override int ItemCount => Rows.Count;

        private List<Row> Rows => _rows ??= BuildRows();

        protected override void SetItemsSource(IEnumerable value)
        {
            _rows = null;
            base.SetItemsSource(value);
        }

        protected override void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _rows = null;
            base.OnItemsSourceCollectionChanged(sender, e);
        }

        public override object GetItem(int viewPosition) => viewPosition >= 0 && viewPosition < Rows.Count ? Rows[viewPosition].DataContext : null;

        public override int GetItemViewType(int position)
        {
            var row = Rows[position];
            if (_templateSelector != null)
            {
                switch (row.Kind)
                {
                    case RowKind.Header:
                        return _templateSelector.GetHeaderViewType(row.DataContext);
                    case RowKind.Footer:
                        return _templateSelector.GetFooterViewType(row.DataContext);
                    default:
                        return _templateSelector.GetItemViewType(row.DataContext);
                }
            }
            return row.Kind == RowKind.Header ? _headerTemplateId : ItemTemplateId;
        }

        protected override Android.Views.View InflateViewForHolder(Android.Views.ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
        {
            var layoutId = _templateSelector?.GetItemLayoutId(viewType) ?? viewType;
            return bindingContext.BindingInflate(layoutId, parent, false);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            var holder = base.OnCreateViewHolder(parent, viewType);
            TuneViewHolderOnCreate?.Invoke(holder, viewType);
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            base.OnBindViewHolder(holder, position);

            var row = Rows[position];
            if (row.Kind == RowKind.Item)
                TuneSectionItemOnBind?.Invoke(row.First, row.Last, holder);
            else if (row.Kind == RowKind.Footer)
                TuneSectionFooterOnBind?.Invoke(row.First, row.Last, holder);
        }

        private List<Row> BuildRows()
        {
            var rows = new List<Row>();
            var groups = ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            for (var g = 0; g < groups.Count; g++)
            {
                var group = groups[g];
                var firstGroup = g == 0;
                var lastGroup = g == groups.Count - 1;
                if (HasHeader?.Invoke(group) == true)
                    rows.Add(new Row { Kind = RowKind.Header, DataContext = group, First = firstGroup, Last = lastGroup });

                var items = _itemsSelector?.Invoke(group)?.Cast<object>().ToList() ?? new List<object>();
                for (var i = 0; i < items.Count; i++)
                    rows.Add(new Row { Kind = RowKind.Item, DataContext = items[i], First = i == 0, Last = i == items.Count - 1 });

                if (HasFooter?.Invoke(group) == true)
                    rows.Add(new Row { Kind = RowKind.Footer, DataContext = group, First = firstGroup, Last = lastGroup });
            }
            return rows;
        }
    }
}
