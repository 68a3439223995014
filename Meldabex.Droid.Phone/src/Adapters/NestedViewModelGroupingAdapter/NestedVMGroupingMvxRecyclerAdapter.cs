/*
 * Flattens a source collection into one RecyclerView list in which each section header is followed
 * by that section's items, and binds every row through MvvmCross. Setting ItemsSource runs the
 * injected provider delegate to split the source into sections. SetInnerItems then records the
 * flat position of each header, and the item count, GetItem, the view type and the bind step all
 * work from those two lists. A collection-change event on the source rebuilds both lists and
 * redraws the whole list. Layouts come either from an INestedGroupMvxTemplateSelector or from a
 * fixed header layout id paired with ItemTemplateSelector. Each holder gets its own binding
 * context and click handlers.
 */
using AndroidX.RecyclerView.Widget;
using Android.Views;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Extensions;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Exceptions;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.WeakSubscription;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using MvvmCross;
using Microsoft.Extensions.Logging;

namespace Meldabex.Droid.Phone.Adapters.NestedViewModelGroupingAdapter
{
    /// <summary>
    /// Section state is rebuilt from scratch on every source change, so each change costs a full
    /// NotifyDataSetChanged rather than per-row notifications.
    /// </summary>
    [Obsolete("Используй FlatGroupMvxAdapter")]

    public class NestedVMGroupingMvxRecyclerAdapter : RecyclerView.Adapter, IMvxRecyclerAdapter
    {
        /// <summary>
        /// Splits the raw ItemsSource into one enumerable per section. The order of the returned
        /// list is the on-screen section order, and SetInnerItems counts a null entry as an empty
        /// section.
        /// </summary>
        public delegate List<IEnumerable> InnerItemsProviderDelegate(IEnumerable source);

        /// <summary>
        /// Called on bind for header rows; first and last tell whether the header belongs to the
        /// first or the last section.
        /// </summary>
        public delegate void TuneSectionHeaderDelegate(bool first, bool last, RecyclerView.ViewHolder viewHolder);

        /// <summary>
        /// Called on bind for item rows; first and last are relative to the item's own section, not
        /// to the whole list.
        /// </summary>
        public delegate void TuneSectionItemDelegate(bool first, bool last, RecyclerView.ViewHolder viewHolder);

        /// <summary>
        /// When true, assigning the same ItemsSource instance again still rebuilds the sections and
        /// redraws the list.
        /// </summary>
        public bool ReloadOnAllItemsSourceSets { get; set; }

        public TuneSectionHeaderDelegate TuneSectionHeaderOnBind { get; set; }

        public TuneSectionItemDelegate TuneSectionItemOnBind { get; set; }

        /// <summary>
        /// Invoked at the end of OnCreateViewHolder with the new holder and its view type, after
        /// the click handlers are attached.
        /// </summary>
        public Action<RecyclerView.ViewHolder, int> TuneViewHolderOnCreate { get; set; }

        /// <summary>
        /// Weak subscription to the current source's CollectionChanged; it is disposed and replaced
        /// whenever a new source is set.
        /// </summary>
        private IDisposable _subscription;

        /// <summary>
        /// Flat position of each section header in ascending order; for example, sections of 2 and
        /// 3 items give 0 and 3. It is null while there is no source.
        /// </summary>
        private List<int> _headersPostions;

        /// <summary>
        /// Sections returned by the provider, indexed the same way as _headersPostions.
        /// </summary>
        private List<IEnumerable> _innerItems;

        private ICommand _itemClick;

        private ICommand _itemLongClick;

        /// <summary>
        /// Only its LayoutInflaterHolder is used, to build a separate binding context for each
        /// holder.
        /// </summary>
        protected readonly IMvxAndroidBindingContext _bindingContext;

        private InnerItemsProviderDelegate _innerItemsProvider;

        /// <summary>
        /// Header layout resource id used when no group selector is set; it also serves as the
        /// header rows' view type.
        /// </summary>
        private int _headerLayout;
        private INestedGroupMvxTemplateSelector _groupWithHeaderTemplateSelector;

        /// <summary>
        /// Темплейт селектор для организации иерархической структуры списка(sections + items)
        /// </summary>
        public virtual INestedGroupMvxTemplateSelector GroupWithHeaderTemplateSelector
        {
            get => _groupWithHeaderTemplateSelector;
            set
            {
                // Reassigning the same selector does nothing. A new selector redraws the list only
                // when there is data, so that rows are re-typed and re-inflated with the new
                // layouts.
                if (_groupWithHeaderTemplateSelector == value)
                    return;

                _groupWithHeaderTemplateSelector = value;
                if (ItemsSource != null)
                    NotifyDataSetChanged();
            }
        }

        private ICommand _headerClick;

        public ICommand HeaderClick
        {
            get => _headerClick;
            set
            {
                if (_headerClick == value)
                    return;

                // Replacing an already set command only logs a warning; the new value is still
                // stored.
                if (_headerClick != null)
                    Mvx.IoCProvider.Resolve<ILogger>()
                        .Log(LogLevel.Warning, "Changing ItemClick may cause inconsistencies where some items still call the old command.");

                _headerClick = value;
            }
        }
        private ICommand _headerLongClick;

        public ICommand HeaderLongClick
        {
            get => _headerLongClick;
            set
            {
                if (_headerLongClick == value)
                    return;

                if (_headerLongClick != null)
                    Mvx.IoCProvider.Resolve<ILogger>()
                        .Log(LogLevel.Warning, "Changing ItemLongClick may cause inconsistencies where some items still call the old command.");

                _headerLongClick = value;
            }
        }

        private IEnumerable _itemsSource;

        public virtual IEnumerable ItemsSource
        {
            get => _itemsSource;
            // Every assignment goes through the overridable SetItemsSource, so subclasses can hook
            // source changes.
            set => SetItemsSource(value);
        }
        private IMvxTemplateSelector _itemTemplateSelector;

        /// <summary>
        /// ItemTemplateSelector для режима одного списка(без иерархии секций)
        /// </summary>
        [Obsolete("Используй GroupWithHeaderTemplateSelector")]
        public virtual IMvxTemplateSelector ItemTemplateSelector
        {
            get => _itemTemplateSelector;
            set
            {
                if (_itemTemplateSelector == value)
                    return;

                _itemTemplateSelector = value;
                if (_itemsSource != null)
                    NotifyDataSetChanged();
            }
        }

        public ICommand ItemClick
        {
            get => _itemClick;

            set
            {
                if (_itemClick == value)
                    return;

                if (_itemClick != null)
                    Mvx.IoCProvider.Resolve<ILogger>()
                        .Log(LogLevel.Warning, "Changing ItemClick may cause inconsistencies where some items still call the old command.");

                _itemClick = value;
            }
        }

        public ICommand ItemLongClick
        {
            get => _itemLongClick;

            set
            {
                if (_itemLongClick == value)
                    return;

                if (_itemLongClick != null)
                    Mvx.IoCProvider.Resolve<ILogger>()
                        .Log(LogLevel.Warning, "Changing ItemLongClick may cause inconsistencies where some items still call the old command.");

                _itemLongClick = value;
            }
        }

        /// <summary>
        /// Количество итемов во всех массивах + количество хедеров
        /// </summary>
        public override int ItemCount => GetItemsCount();

        public int ItemTemplateId { get; set; }

        /// <param name="innerItemsProvider">Делегат вызываемый чтобы распарсить входной массив и вернуть список массивов</param>
        /// <param name="groupWithHeaderTemplateSelector">Селектор для темплейтов</param>
        /// <param name="bindingContext"></param>
        public NestedVMGroupingMvxRecyclerAdapter(InnerItemsProviderDelegate innerItemsProvider, INestedGroupMvxTemplateSelector groupWithHeaderTemplateSelector, IMvxBindingContext bindingContext)
            : this(innerItemsProvider, (IMvxAndroidBindingContext)bindingContext) => _groupWithHeaderTemplateSelector = groupWithHeaderTemplateSelector;

        /// <param name="innerItemsProvider">Делегат вызываемый чтобы распарсить входной массив и вернуть список массивов</param>
        /// <param name="sectionHeaderLayout">Ресурс ID разметки хедера</param>
        /// <param name="bindingContext"></param>
        public NestedVMGroupingMvxRecyclerAdapter(InnerItemsProviderDelegate innerItemsProvider, int sectionHeaderLayout, IMvxBindingContext bindingContext)
            : this(innerItemsProvider, (IMvxAndroidBindingContext)bindingContext) => _headerLayout = sectionHeaderLayout;

        /// <summary>
        /// Shared by the public constructors, which then set either the group selector or the
        /// header layout. They cast the binding context, so it must be an
        /// IMvxAndroidBindingContext.
        /// </summary>
        protected NestedVMGroupingMvxRecyclerAdapter(InnerItemsProviderDelegate innerItemsProvider, IMvxAndroidBindingContext bindingContext)
        {
            _bindingContext = bindingContext;
            _innerItemsProvider = innerItemsProvider;
        }

        /// <summary>
        /// JNI constructor used when Android recreates the managed wrapper; it leaves the provider
        /// and the binding context unset.
        /// </summary>
        public NestedVMGroupingMvxRecyclerAdapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Total rows are all headers plus all items. The last header's position plus one covers
        /// every earlier section and the last header itself, so only the last section's items
        /// remain to add. With sections of 2 and 3 items, headers sit at 0 and 3, giving 3 + 1 + 3
        /// = 7. No source, or an empty section list, yields 0.
        /// </summary>
        private int GetItemsCount()
        {
            if (_innerItems == null)
                return 0;

            var sectionCount = _headersPostions?.Any() == true ?
                               _headersPostions.Last() + 1 : 0;

            return sectionCount + (_innerItems?.LastOrDefault()?.Count() ?? 0);
        }

        /// <summary>
        /// Rebuilds the sections and header positions from ItemsSource; a null source clears both,
        /// so the item count becomes 0.
        /// </summary>
        private void SetInnerItems()
        {
            if (ItemsSource == null)
            {
                _innerItems = null;
                _headersPostions = null;

                return;
            }

            _innerItems = _innerItemsProvider(ItemsSource);
            _headersPostions = new List<int>();
            int currentPosition = 0;
            foreach (var section in _innerItems)
            {
                _headersPostions.Add(currentPosition);
                // Each section takes its item count plus one slot for its header, so the next
                // header starts right after the previous section's last item.
                currentPosition += (section?.Count() ?? 0) + 1;
            }
        }

        protected virtual void SetItemsSource(IEnumerable value)
        {
            // The same instance is skipped unless reloads are forced; a different instance always
            // rebuilds.
            if (_itemsSource == value && !ReloadOnAllItemsSourceSets)
                return;

            // The old source's subscription is dropped before the swap, so events from a replaced
            // collection no longer rebuild this adapter.
            _subscription?.Dispose();
            _subscription = null;

            _itemsSource = value;
            SetInnerItems();

            if (_itemsSource != null && !(_itemsSource is IList))
            {
                Mvx.IoCProvider.Resolve<ILogger>()
                    .Log(LogLevel.Trace, "Binding to IEnumerable rather than IList - this can be inefficient, especially for large lists");
            }

            if (_itemsSource is INotifyCollectionChanged newObservable)
            {
                // A weak subscription, so the source collection does not keep the adapter alive.
                _subscription = newObservable.WeakSubscribe(OnItemsSourceCollectionChanged);
            }

            NotifyDataSetChanged();
        }

        /// <summary>
        /// Any change, whatever its action, rebuilds every section and redraws the whole list; no
        /// per-item notification is sent.
        /// </summary>
        protected virtual void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SetInnerItems();
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Linear scan of the header positions.
        /// </summary>
        protected virtual bool IsSectionHeaderPosition(int position) => _headersPostions?.Any(t => t == position) == true;

        /// <summary>
        /// Создание разметки для холдера
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="viewType"></param>
        /// <param name="bindingContext"></param>
        /// <returns></returns>
        protected virtual View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
        {
            //Смотрим режим и выбираем соотв. селектор
            int layout = GroupWithHeaderTemplateSelector != null ?
                         GroupWithHeaderTemplateSelector.GetItemLayoutId(viewType) :
                         viewType == _headerLayout ? _headerLayout : ItemTemplateSelector.GetItemLayoutId(viewType);

            // The layout comes from the group selector when one is set. Otherwise a view type
            // equal to _headerLayout is used as the layout itself, and any other view type goes
            // through ItemTemplateSelector. This blank view is created first, so if BindingInflate
            // throws, the exception is caught and this view is returned in place of the layout.
            View bindableView = new View(parent.Context);

            try
            {
                bindableView = bindingContext.BindingInflate(layout, parent, attachToRoot: false);
            }
            catch (Exception ex)
            {
                ex.BuildAllMessagesAndStackTrace();
            }
            return bindableView;
        }

        /// <summary>
        /// Maps a flat position to its bound object: the nearest header at or before the position
        /// gives the section index. A header row returns ItemsSource's element at that section
        /// index, and an item row returns the section's element at its offset after the header.
        /// With headers at 0 and 3, position 5 gives header 3, section 1 and item 5 - 3 - 1 = 1. It
        /// needs at least one header, so it only works while the item count is above zero.
        /// </summary>
        public virtual object GetItem(int viewPosition)
        {
            //Нужно определить какой холдер в списке
            //Для хедера секции - отображается массив, которому принадлежит секция
            //Для дочернего - отображается элемент массива на позиции, который содержит текущий холдер
            var headerPosition = _headersPostions.Last(t => t <= viewPosition);
            var section = _headersPostions.IndexOf(headerPosition);

            if (headerPosition == viewPosition)
                return ItemsSource.ElementAt(section);

            var itemPosition = viewPosition - headerPosition - 1;
            return _innerItems[section].ElementAt(itemPosition);
        }

        /// <summary>
        /// With a group selector, the view type comes from the item alone. Otherwise headers use
        /// _headerLayout as their view type and items ask ItemTemplateSelector, which lets holder
        /// creation and inflation recognise headers by that value.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            var item = GetItem(position);

            if (GroupWithHeaderTemplateSelector != null)
                return GroupWithHeaderTemplateSelector.GetItemViewType(item);

            if (!IsSectionHeaderPosition(position))
                return ItemTemplateSelector.GetItemViewType(item);

            return _headerLayout;
        }

        /// <summary>
        /// Заполнение разметки холдера значениями
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Setting the holder's DataContext rebinds the reused view to the object at this
            // position.
            var itemValue = GetItem(position);
            ((IMvxRecyclerViewHolder)holder).DataContext = itemValue;

            // The position arithmetic below runs only when at least one tuning callback is set.
            if (TuneSectionHeaderOnBind != null || TuneSectionItemOnBind != null)
            {
                //Нужно определить какой холдер в списке
                //Для хедера секции - отображается массив, которому принадлежит секция
                //Для дочернего - отображается элемент массива на позиции, который содержит текущий холдер
                bool isHeader = IsSectionHeaderPosition(position);

                if (isHeader && TuneSectionHeaderOnBind != null)
                {
                    // Compared against the first and last header, which means the first and last
                    // section.
                    bool first = _headersPostions.First() == position;
                    bool last = _headersPostions.Last() == position;
                    TuneSectionHeaderOnBind(first, last, holder);
                }

                if (!isHeader && TuneSectionItemOnBind != null)
                {
                    //Для дочернего - отображается элемент массива на позиции, который содержит текущий холдер
                    var headerPosition = _headersPostions.Last(t => t <= position);
                    var section = _headersPostions.IndexOf(headerPosition);
                    // Offset inside the section. For example, with sections of 2 and 3 items,
                    // position 6 is item 2 of section 1, which counts as last because 2 == 3 - 1.
                    var currentItemPosition = position - headerPosition - 1;

                    var first = currentItemPosition == 0;
                    var last = currentItemPosition == _innerItems.ElementAt(section).Count() - 1;
                    TuneSectionItemOnBind(first, last, holder);

                }
            }
        }

        /// <summary>
        /// Создание холдера
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Each holder gets its own binding context that shares the adapter's inflater holder,
            // so its bindings follow its own DataContext.
            var layoutInflaterHolder = _bindingContext.LayoutInflaterHolder;

            var bindingContext = new MvxAndroidBindingContext(parent.Context, layoutInflaterHolder);
            var vh = new MvxRecyclerViewHolder(InflateViewForHolder(parent, viewType, bindingContext),
                                               bindingContext);

            //Сравниваем viewType с разметкой хедера, так как нельзя использовать Cast'ов IMvxViewHolder в наследники
            if (GroupWithHeaderTemplateSelector != null ? GroupWithHeaderTemplateSelector.IsHeader(viewType) : viewType == _headerLayout)
            {
                // The handlers read the command and the holder's current DataContext at click
                // time, so after rebinding they pass the newly bound object. Headers are told
                // apart by the selector's IsHeader, or else by the _headerLayout value.
                vh.Click += (_, _) => HeaderClick?.Execute(vh.BindingContext.DataContext);
                vh.LongClick += (_, _) => HeaderLongClick?.Execute(vh.BindingContext.DataContext);
            }
            else
            {
                vh.Click += (_, _) => ItemClick?.Execute(vh.BindingContext.DataContext);
                vh.LongClick += (_, _) => ItemLongClick?.Execute(vh.BindingContext.DataContext);
            }

            TuneViewHolderOnCreate?.Invoke(vh, viewType);

            return vh;
        }

        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            // Forwarded to the MvvmCross holder; the cast relies on every holder having been
            // created by OnCreateViewHolder.
            base.OnViewAttachedToWindow(holder);

            ((IMvxRecyclerViewHolder)holder).OnAttachedToWindow();
        }

        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            // Same forwarding as for attach, so the holder can react when its view leaves the
            // window.
            base.OnViewDetachedFromWindow(holder);

            ((IMvxRecyclerViewHolder)holder).OnDetachedFromWindow();
        }

        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            // Lets the holder release its per-row state before the view is reused.
            base.OnViewRecycled(holder);

            ((IMvxRecyclerViewHolder)holder).OnViewRecycled();
        }
    }
}
