// Stand-in for MvvmCross's RecyclerView support (MvvmCross.DroidX.RecyclerView, its ItemTemplates; not served here): written from this app's callers (Adapters).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

namespace MvvmCross.DroidX.RecyclerView.ItemTemplates
{
    /// <summary>Picks a view type for each item and the layout of each view type.</summary>
    public partial interface IMvxTemplateSelector
    {
        int ItemTemplateId { get; set; }

        int GetItemViewType(object forItemObject);

        int GetItemLayoutId(int fromViewType);
    }

    /// <summary>A list's selector when it is given none: every item gets ItemTemplateId as its view type, and a view type is its layout.</summary>
    public partial class MvxDefaultTemplateSelector : IMvxTemplateSelector
    {
        public int ItemTemplateId { get; set; }

        public int GetItemViewType(object forItemObject) => ItemTemplateId;

        public int GetItemLayoutId(int fromViewType) => fromViewType;
    }
}

namespace MvvmCross.DroidX.RecyclerView
{
    public partial interface IMvxRecyclerViewHolder : IMvxBindingContextOwner
    {
        object DataContext { get; set; }

        void OnAttachedToWindow();

        void OnDetachedFromWindow();

        void OnViewRecycled();
    }

    /// <summary>
    /// A row bound to its item: DataContext is the item, the row's bindings follow it. A click on
    /// the row's view raises Click.
    /// </summary>
    public partial class MvxRecyclerViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder, IMvxRecyclerViewHolder
    {
        public MvxRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView)
        {
            BindingContext = context;
            itemView.Click += (sender, e) => Click?.Invoke(this, EventArgs.Empty);
        }

        protected MvxRecyclerViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler Click;

        public event EventHandler LongClick;

        public IMvxAndroidBindingContext BindingContext { get; set; }

        IMvxBindingContext IMvxBindingContextOwner.BindingContext
        {
            get => BindingContext;
            set => BindingContext = (IMvxAndroidBindingContext)value;
        }

        /// <summary>The item shown; giving a new one tells the row's bindings.</summary>
        public object DataContext
        {
            get => BindingContext?.DataContext;
            set
            {
                if (BindingContext == null)
                    return;
                BindingContext.DataContext = value;
                (BindingContext as MvxBindingContext)?.RaiseDataContextChanged();
            }
        }

        /// <summary>The bindings of this row (TOwner: the holder's own type) to its item (TSource).</summary>
        public MvxFluentBindingDescriptionSet<TOwner, TSource> CreateBindingSet<TOwner, TSource>() where TOwner : class, IMvxBindingContextOwner
            => new MvxFluentBindingDescriptionSet<TOwner, TSource>((TOwner)(object)this);

        public virtual void OnAttachedToWindow()
        {
        }

        public virtual void OnDetachedFromWindow()
        {
        }

        public virtual void OnViewRecycled()
        {
        }
    }

    public partial interface IMvxRecyclerAdapter
    {
        IEnumerable ItemsSource { get; set; }

        IMvxTemplateSelector ItemTemplateSelector { get; set; }

        int ItemTemplateId { get; set; }

        ICommand ItemClick { get; set; }

        ICommand ItemLongClick { get; set; }

        object GetItem(int viewPosition);
    }

    /// <summary>
    /// The rows of ItemsSource, one per item: the template selector gives each item a view type
    /// and each view type a layout; a holder is made from the layout and bound to the item. A
    /// collection source is followed: its changes are passed on to NotifyDataSetChanged(e). A
    /// click on a row runs ItemClick with the row's item.
    /// </summary>
    public partial class MvxRecyclerAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter, IMvxRecyclerAdapter
    {
        private readonly MvvmCross.Binding.Extensions.MvxFollowedItemsSource _itemsSource = new MvvmCross.Binding.Extensions.MvxFollowedItemsSource();
        private IMvxTemplateSelector _itemTemplateSelector;

        public MvxRecyclerAdapter() : this(null)
        {
        }

        /// <summary>As in MvvmCross, with no binding context the adapter takes the one inflating a layout now.</summary>
        public MvxRecyclerAdapter(IMvxAndroidBindingContext bindingContext)
        {
            BindingContext = bindingContext ?? MvvmCross.Binding.BindingContext.MvxLayoutBindings.Current as IMvxAndroidBindingContext;
        }

        public MvxRecyclerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected IMvxAndroidBindingContext BindingContext { get; }

        public ICommand ItemClick { get; set; }

        public ICommand ItemLongClick { get; set; }

        public int ItemTemplateId { get; set; }

        public virtual IEnumerable ItemsSource
        {
            get => _itemsSource.Source;
            set => SetItemsSource(value);
        }

        public virtual IMvxTemplateSelector ItemTemplateSelector
        {
            get => _itemTemplateSelector;
            set
            {
                if (ReferenceEquals(_itemTemplateSelector, value))
                    return;
                _itemTemplateSelector = value;
                if (_itemsSource.Source != null)
                    NotifyDataSetChanged();
            }
        }

        public override int ItemCount => _itemsSource.Count;

        protected virtual void SetItemsSource(IEnumerable value)
        {
            if (_itemsSource.Set(value, OnItemsSourceCollectionChanged))
                NotifyDataSetChanged();
        }

        protected virtual void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            => NotifyDataSetChanged(e);

        /// <summary>Passes a change of the source on to the list (as a full refresh).</summary>
        public virtual void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e) => NotifyDataSetChanged();

        /// <summary>The item at the position of ItemsSource.</summary>
        public virtual object GetItem(int viewPosition)
            => MvvmCross.Binding.Extensions.MvxEnumerableAdapterExtensions.ElementAt(_itemsSource.Source, viewPosition);

        /// <summary>The position of the item in the list.</summary>
        protected virtual int GetViewPosition(object item)
            => _itemsSource.Source == null ? -1 : MvvmCross.Binding.Extensions.MvxEnumerableExtensions.GetPosition(_itemsSource.Source, item);

        protected virtual int GetViewPosition(int itemsSourcePosition) => itemsSourcePosition;

        public override int GetItemViewType(int position)
        {
            var item = GetItem(position);
            return ItemTemplateSelector?.GetItemViewType(item) ?? ItemTemplateId;
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext?.LayoutInflaterHolder);
            return new MvxRecyclerViewHolder(InflateViewForHolder(parent, viewType, itemBindingContext), itemBindingContext);
        }

        /// <summary>Inflates the layout of the view type (the selector's layout for it) through the row's binding context.</summary>
        protected virtual View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
        {
            var layoutId = ItemTemplateSelector?.GetItemLayoutId(viewType) ?? viewType;
            return bindingContext.BindingInflate(layoutId, parent, false);
        }

        /// <summary>As in MvvmCross, the row's clicks are tied to the item commands when it is bound, whoever made the holder.</summary>
        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            ((IMvxRecyclerViewHolder)holder).DataContext = GetItem(position);
            if (holder is MvxRecyclerViewHolder row)
            {
                row.Click -= OnItemViewClick;
                row.LongClick -= OnItemViewLongClick;
                row.Click += OnItemViewClick;
                row.LongClick += OnItemViewLongClick;
            }
        }

        /// <summary>A row was tapped (sender: its holder): ItemClick runs with the row's item.</summary>
        protected virtual void OnItemViewClick(object sender, EventArgs e) => ExecuteCommandOnItem(ItemClick, ((IMvxRecyclerViewHolder)sender).DataContext);

        protected virtual void OnItemViewLongClick(object sender, EventArgs e) => ExecuteCommandOnItem(ItemLongClick, ((IMvxRecyclerViewHolder)sender).DataContext);

        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            base.OnViewAttachedToWindow(holder);
            (holder as IMvxRecyclerViewHolder)?.OnAttachedToWindow();
        }

        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            base.OnViewDetachedFromWindow(holder);
            (holder as IMvxRecyclerViewHolder)?.OnDetachedFromWindow();
        }

        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            base.OnViewRecycled(holder);
            (holder as IMvxRecyclerViewHolder)?.OnViewRecycled();
        }

        protected virtual void ExecuteCommandOnItem(ICommand command, object itemDataContext)
        {
            if (command != null && itemDataContext != null && command.CanExecute(itemDataContext))
                command.Execute(itemDataContext);
        }
    }

    /// <summary>
    /// A list whose adapter is an MvxRecyclerAdapter: ItemsSource, ItemTemplateSelector and the
    /// item commands are the adapter's, and so is the row layout MvxItemTemplate gives
    /// (ItemTemplateId, kept by the list's default selector until another is given). Given before
    /// an adapter is set, they are kept and handed to it when it comes.
    /// </summary>
    public partial class MvxRecyclerView
    {
        private IEnumerable _pendingItemsSource;
        private IMvxTemplateSelector _pendingTemplateSelector = new MvxDefaultTemplateSelector();
        private ICommand _pendingItemClick;
        private ICommand _pendingItemLongClick;
        private int _pendingItemTemplateId;

        public new IMvxRecyclerAdapter Adapter
        {
            get => GetAdapter() as IMvxRecyclerAdapter;
            set => SetAdapter((AndroidX.RecyclerView.Widget.RecyclerView.Adapter)value);
        }

        public override void SetAdapter(AndroidX.RecyclerView.Widget.RecyclerView.Adapter adapter)
        {
            base.SetAdapter(adapter);
            if (adapter is not IMvxRecyclerAdapter mvxAdapter)
                return;
            if (_pendingItemTemplateId != 0 && mvxAdapter.ItemTemplateId == 0)
                mvxAdapter.ItemTemplateId = _pendingItemTemplateId;
            if (_pendingTemplateSelector != null && mvxAdapter.ItemTemplateSelector == null)
                mvxAdapter.ItemTemplateSelector = _pendingTemplateSelector;
            if (_pendingItemClick != null && mvxAdapter.ItemClick == null)
                mvxAdapter.ItemClick = _pendingItemClick;
            if (_pendingItemLongClick != null && mvxAdapter.ItemLongClick == null)
                mvxAdapter.ItemLongClick = _pendingItemLongClick;
            if (_pendingItemsSource != null && mvxAdapter.ItemsSource == null)
                mvxAdapter.ItemsSource = _pendingItemsSource;
        }

        /// <summary>Keeps the value for an adapter to come, and gives it to the adapter there is.</summary>
        private void Keep<T>(ref T pending, T value, Action<IMvxRecyclerAdapter> giveToAdapter)
        {
            pending = value;
            if (Adapter != null)
                giveToAdapter(Adapter);
        }

        public IEnumerable ItemsSource
        {
            get => Adapter?.ItemsSource ?? _pendingItemsSource;
            set => Keep(ref _pendingItemsSource, value, adapter => adapter.ItemsSource = value);
        }

        public int ItemTemplateId
        {
            get => Adapter?.ItemTemplateId ?? _pendingItemTemplateId;
            set
            {
                if (_pendingTemplateSelector is MvxDefaultTemplateSelector selector)
                    selector.ItemTemplateId = value;
                Keep(ref _pendingItemTemplateId, value, adapter => adapter.ItemTemplateId = value);
            }
        }

        public IMvxTemplateSelector ItemTemplateSelector
        {
            get => Adapter?.ItemTemplateSelector ?? _pendingTemplateSelector;
            set => Keep(ref _pendingTemplateSelector, value, adapter => adapter.ItemTemplateSelector = value);
        }

        public ICommand ItemClick
        {
            get => Adapter?.ItemClick ?? _pendingItemClick;
            set => Keep(ref _pendingItemClick, value, adapter => adapter.ItemClick = value);
        }

        public ICommand ItemLongClick
        {
            get => Adapter?.ItemLongClick ?? _pendingItemLongClick;
            set => Keep(ref _pendingItemLongClick, value, adapter => adapter.ItemLongClick = value);
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public partial interface IMvxAndroidBindingContext
    {
        IMvxLayoutInflaterHolder LayoutInflaterHolder { get; set; }

        View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot);
    }

    public partial class MvxAndroidBindingContext
    {
        /// <summary>Inflates the layout; it joins viewGroup only when attachToRoot is true.</summary>
        public View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot)
            => BindingInflate(resourceId, attachToRoot ? viewGroup : null);
    }
}

namespace MvvmCross.Binding.Extensions
{
    /// <summary>Count and ElementAt of an untyped sequence, as the adapters use them.</summary>
    public static partial class MvxEnumerableAdapterExtensions
    {
        /// <summary>As in MvvmCross, no sequence counts 0.</summary>
        public static int Count(this IEnumerable items)
        {
            if (items == null)
                return 0;
            if (items is ICollection collection)
                return collection.Count;
            var count = 0;
            foreach (var item in items)
                count++;
            return count;
        }

        public static object ElementAt(this IEnumerable items, int position)
        {
            if (items is IList list)
                return list[position];
            var index = 0;
            foreach (var item in items)
            {
                if (index == position)
                    return item;
                index++;
            }
            throw new ArgumentOutOfRangeException(nameof(position));
        }
    }

    /// <summary>
    /// An adapter's ItemsSource; while it is a collection that raises changes, they go to the
    /// handler the source was set with.
    /// </summary>
    internal sealed class MvxFollowedItemsSource
    {
        private INotifyCollectionChanged _observedSource;

        public IEnumerable Source { get; private set; }

        public int Count => Source == null ? 0 : MvxEnumerableAdapterExtensions.Count(Source);

        /// <summary>Follows value in place of the source before; false when value is the source already.</summary>
        public bool Set(IEnumerable value, NotifyCollectionChangedEventHandler collectionChanged)
        {
            if (ReferenceEquals(Source, value))
                return false;
            if (_observedSource != null)
                _observedSource.CollectionChanged -= collectionChanged;
            Source = value;
            _observedSource = value as INotifyCollectionChanged;
            if (_observedSource != null)
                _observedSource.CollectionChanged += collectionChanged;
            return true;
        }
    }
}
