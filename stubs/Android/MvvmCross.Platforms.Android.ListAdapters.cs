// Stand-in for more of MvvmCross's Android platform (list adapters, MvxLinearLayout, layout managers, event-source fragments, data consumers, delayed binding; not served here): written from this app's callers (Base, Controls).
using System;
using System.Collections;
using System.Collections.Specialized;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Android.Widget
{
    /// <summary>A list adapter: Count items, each shown by the view GetView makes.</summary>
    public abstract partial class BaseAdapter : Java.Lang.Object
    {
        protected BaseAdapter()
        {
        }

        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public abstract int Count { get; }

        /// <summary>How many times the adapter told its views that the data changed.</summary>
        public int DataSetChangedCount { get; private set; }

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual long GetItemId(int position) => position;

        public virtual void NotifyDataSetChanged() => DataSetChangedCount++;
    }
}

namespace MvvmCross.Base
{
    /// <summary>Something that shows a data context.</summary>
    public partial interface IMvxDataConsumer
    {
        object DataContext { get; set; }
    }
}

namespace MvvmCross.Binding.Attributes
{
    /// <summary>Marks a bound property that the binding sets to null when it is taken down.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public partial class MvxSetToNullAfterBindingAttribute : Attribute
    {
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public static partial class MvxBindingContextOwnerExtensions
    {
        /// <summary>Gives the owner a binding context of its own; its data context starts empty.</summary>
        public static void CreateBindingContext(this IMvxBindingContextOwner owner)
        {
            owner.BindingContext = new MvxDelayBindingContext();
        }

        /// <summary>
        /// Runs the action once the owner's context has a data context: at once when it has one,
        /// otherwise when one is given (through a context made by CreateBindingContext).
        /// </summary>
        public static void DelayBind(this IMvxBindingContextOwner owner, Action action)
        {
            var context = owner.BindingContext;
            if (context?.DataContext != null)
            {
                action();
                return;
            }
            if (context is MvxDelayBindingContext delaying)
                delaying.AddDelayedAction(action);
        }
    }

    /// <summary>A binding context that runs its delayed bindings when it first gets a data context.</summary>
    public partial class MvxDelayBindingContext : MvxBindingContext, IMvxBindingContext
    {
        private Action _delayedActions;

        public new object DataContext
        {
            get => base.DataContext;
            set
            {
                base.DataContext = value;
                if (value == null || _delayedActions == null)
                    return;
                var actions = _delayedActions;
                _delayedActions = null;
                actions();
            }
        }

        internal void AddDelayedAction(Action action) => _delayedActions += action;
    }
}

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public partial interface IMvxAdapter
    {
        IEnumerable ItemsSource { get; set; }

        int ItemTemplateId { get; set; }

        int Count { get; }

        object GetRawItem(int position);

        int GetPosition(object value);

        View GetView(int position, View convertView, ViewGroup parent);
    }

    /// <summary>An adapter that tells listeners about each change of its source.</summary>
    public partial interface IMvxAdapterWithChangedEvent : IMvxAdapter
    {
        event EventHandler<NotifyCollectionChangedEventArgs> DataSetChanged;
    }

    public partial interface IMvxWithChangeAdapter
    {
        IMvxAdapterWithChangedEvent Adapter { get; set; }
    }

    /// <summary>
    /// A list adapter over ItemsSource: each item is shown by a view inflated from
    /// ItemTemplateId and bound to the item (its own binding context, whose data context is the
    /// item). A collection source is followed: its changes go to NotifyDataSetChanged(e).
    /// </summary>
    public partial class MvxAdapter : global::Android.Widget.BaseAdapter, IMvxAdapter
    {
        private readonly MvvmCross.Binding.Extensions.MvxFollowedItemsSource _itemsSource = new MvvmCross.Binding.Extensions.MvxFollowedItemsSource();

        public MvxAdapter(Context context) : this(context, null)
        {
        }

        public MvxAdapter(Context context, IMvxAndroidBindingContext bindingContext)
        {
            Context = context;
            BindingContext = bindingContext;
        }

        protected MvxAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected Context Context { get; }

        protected IMvxAndroidBindingContext BindingContext { get; }

        public int ItemTemplateId { get; set; }

        public virtual IEnumerable ItemsSource
        {
            get => _itemsSource.Source;
            set => SetItemsSource(value);
        }

        public override int Count => _itemsSource.Count;

        protected virtual void SetItemsSource(IEnumerable value)
        {
            if (_itemsSource.Set(value, OnItemsSourceCollectionChanged))
                NotifyDataSetChanged();
        }

        private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => NotifyDataSetChanged(e);

        public virtual void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e) => base.NotifyDataSetChanged();

        public virtual object GetRawItem(int position)
            => _itemsSource.Source == null ? null : MvvmCross.Binding.Extensions.MvxEnumerableAdapterExtensions.ElementAt(_itemsSource.Source, position);

        public virtual int GetPosition(object value)
            => _itemsSource.Source == null ? -1 : MvvmCross.Binding.Extensions.MvxEnumerableExtensions.GetPosition(_itemsSource.Source, value);

        public override View GetView(int position, View convertView, ViewGroup parent)
            => GetView(position, convertView, parent, ItemTemplateId);

        /// <summary>A view for the item: a new one inflated from the template, bound to the item.</summary>
        protected virtual View GetBindableView(View convertView, object dataContext, ViewGroup parent, int templateId)
        {
            var context = new MvxAndroidBindingContext(parent?.Context ?? Context, BindingContext?.LayoutInflaterHolder, dataContext);
            return context.BindingInflate(templateId, parent, false);
        }
    }

    /// <summary>A linear layout whose children are the views of its adapter's items.</summary>
    public partial class MvxLinearLayout : LinearLayout, IMvxWithChangeAdapter
    {
        private IMvxAdapterWithChangedEvent _adapter;

        public MvxLinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public MvxLinearLayout(Context context, IAttributeSet attrs, IMvxAdapterWithChangedEvent adapter) : base(context, attrs)
        {
            Adapter = adapter;
        }

        protected MvxLinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>Each change of the adapter's source rebuilds the children.</summary>
        public IMvxAdapterWithChangedEvent Adapter
        {
            get => _adapter;
            set
            {
                if (ReferenceEquals(_adapter, value))
                    return;
                if (_adapter != null)
                    _adapter.DataSetChanged -= OnAdapterDataSetChanged;
                _adapter = value;
                if (_adapter != null)
                    _adapter.DataSetChanged += OnAdapterDataSetChanged;
            }
        }

        public IEnumerable ItemsSource
        {
            get => _adapter?.ItemsSource;
            set
            {
                if (_adapter != null)
                    _adapter.ItemsSource = value;
            }
        }

        public int ItemTemplateId
        {
            get => _adapter?.ItemTemplateId ?? 0;
            set
            {
                if (_adapter != null)
                    _adapter.ItemTemplateId = value;
            }
        }

        private void OnAdapterDataSetChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RemoveAllViews();
            for (var i = 0; i < _adapter.Count; i++)
                AddView(_adapter.GetView(i, null, this));
        }
    }
}

namespace MvvmCross.Platforms.Android.Views
{
    /// <summary>What OnCreateView was given.</summary>
    public partial class MvxCreateViewParameters
    {
        public MvxCreateViewParameters(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Inflater = inflater;
            Container = container;
            SavedInstanceState = savedInstanceState;
        }

        public LayoutInflater Inflater { get; }

        public ViewGroup Container { get; }

        public Bundle SavedInstanceState { get; }
    }

    /// <summary>A fragment that raises an event at each stage of its life.</summary>
    public partial interface IMvxEventSourceFragment
    {
        event EventHandler<MvxValueEventArgs<Context>> AttachCalled;

        event EventHandler<MvxValueEventArgs<Bundle>> CreateWillBeCalled;

        event EventHandler<MvxValueEventArgs<Bundle>> CreateCalled;

        event EventHandler<MvxValueEventArgs<MvxCreateViewParameters>> CreateViewCalled;

        event EventHandler StartCalled;

        event EventHandler ResumeCalled;

        event EventHandler PauseCalled;

        event EventHandler StopCalled;

        event EventHandler DestroyViewCalled;

        event EventHandler DestroyCalled;

        event EventHandler DetachCalled;

        event EventHandler<MvxValueEventArgs<Bundle>> SaveInstanceStateCalled;

        event EventHandler DisposeCalled;
    }
    public static partial class MvxFragmentEventSourceExtensions
    {
        /// <summary>
        /// Lets a fragment that raises lifecycle events (and shows a view model) tell its view model
        /// when it is created, appears, disappears and is destroyed, as MvxFragment does.
        /// </summary>
        public static void AddEventListeners(this IMvxEventSourceFragment fragment)
        {
            if (!(fragment is MvvmCross.Platforms.Android.Views.IMvxFragmentView view))
                return;
            fragment.CreateCalled += (_, _) => view.ViewModel?.ViewCreated();
            fragment.ResumeCalled += (_, _) =>
            {
                view.ViewModel?.ViewAppearing();
                view.ViewModel?.ViewAppeared();
            };
            fragment.PauseCalled += (_, _) => view.ViewModel?.ViewDisappearing();
            fragment.StopCalled += (_, _) => view.ViewModel?.ViewDisappeared();
            fragment.DestroyCalled += (_, _) => view.ViewModel?.ViewDestroy();
        }
    }
}

namespace MvvmCross.DroidX.RecyclerView
{
    /// <summary>A linear layout manager that survives the list's inconsistent states (nothing is laid out here, so it is a plain one).</summary>
    public partial class MvxGuardedLinearLayoutManager : AndroidX.RecyclerView.Widget.LinearLayoutManager
    {
        public MvxGuardedLinearLayoutManager(Context context) : base(context)
        {
        }

        protected MvxGuardedLinearLayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class MvxRecyclerView
    {
        /// <summary>As in MvvmCross, a list made from a layout has an MvxRecyclerAdapter over the binding context inflating it.</summary>
        public MvxRecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0, null)
        {
        }

        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs, defStyle, null)
        {
        }

        /// <summary>A list with its adapter (a new MvxRecyclerAdapter when none is given).</summary>
        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle, IMvxRecyclerAdapter adapter) : base(context, attrs, defStyle)
        {
            Adapter = adapter ?? new MvxRecyclerAdapter();
        }

        protected MvxRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
