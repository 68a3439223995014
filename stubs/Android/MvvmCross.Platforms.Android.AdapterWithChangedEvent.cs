// Stand-in for more of MvvmCross's Android list adapters (the adapter that reports source changes, list item views; not served here): written from this app's callers (Adapters).
using System;
using System.Collections.Specialized;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    /// <summary>A view that shows one item of a list adapter.</summary>
    public partial interface IMvxListItemView
    {
        object DataContext { get; }
    }

    public partial class MvxAdapter
    {
        /// <summary>The view of the item at the position, made from the given template.</summary>
        protected virtual View GetView(int position, View convertView, ViewGroup parent, int templateId)
            => GetBindableView(convertView, GetRawItem(position), parent, templateId);
    }

    /// <summary>A list adapter that raises DataSetChanged after each change of its source.</summary>
    public partial class MvxAdapterWithChangedEvent : MvxAdapter, IMvxAdapterWithChangedEvent
    {
        public MvxAdapterWithChangedEvent(Context context) : base(context)
        {
        }

        protected MvxAdapterWithChangedEvent(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<NotifyCollectionChangedEventArgs> DataSetChanged;

        /// <summary>A new source (or a plain refresh) is reported as a reset.</summary>
        public override void NotifyDataSetChanged()
            => NotifyDataSetChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

        public override void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
        {
            base.NotifyDataSetChanged(e);
            DataSetChanged?.Invoke(this, e);
        }
    }
}
