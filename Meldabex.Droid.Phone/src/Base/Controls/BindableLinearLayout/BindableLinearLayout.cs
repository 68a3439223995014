/*
 * LinearLayout that shows one child view per adapter item and keeps those children in step with
 * the adapter. It subscribes to the adapter's DataSetChanged event, and each change is applied on
 * the main thread. Adds, removes and equal-size replaces edit only the affected children. Moves,
 * resets and size-changing replaces rebuild every child through Refill. While IsFixedSize is true,
 * every added child gets an equal layout weight.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Attributes;
using MvvmCross.Platforms.Android.Binding.Views;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;

namespace Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout
{
    [Register("BindableLinearLayout")]
    public class BindableLinearLayout : MvxLinearLayout, IBindableLinearLayout
    {
        private IBindableLinearLayoutAdapter adapter;

        /// <summary>
        /// Defaults to true, which makes AddView share the weight equally across the adapter's
        /// items.
        /// </summary>
        public bool IsFixedSize { get; set; } = true;

        public BindableLinearLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        { }

        public BindableLinearLayout(Context context, IAttributeSet attrs, IMvxAdapterWithChangedEvent adapter)
            : base(context, attrs, adapter)
        {
        }

        protected BindableLinearLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        { }

        [MvxSetToNullAfterBinding]
        public IEnumerable ItemsSource
        {
            get => this.Adapter?.ItemsSource;
            set
            {
                // Values are forwarded only when an adapter exists, and null is never passed on.
                if (this.Adapter != null && value != null)
                    this.Adapter.ItemsSource = value;
            }
        }

        public IBindableLinearLayoutAdapter Adapter
        {
            get => this.adapter;

            set
            {
                // The old adapter is kept so its event can be unhooked and its settings moved
                // over. Its ItemsSource is copied to the new adapter before it is cleared, so the
                // new adapter keeps the same data.
                var bindableAdapter = this.adapter;
                if (bindableAdapter == value)
                    return;

                if (bindableAdapter != null)
                {
                    bindableAdapter.DataSetChanged -=
                        this.LinearLayoutAdapterDataSetChanged;

                    if (value != null)
                    {
                        value.ItemsSource = bindableAdapter.ItemsSource;
                        value.ItemTemplateId = bindableAdapter.ItemTemplateId;
                    }
                }

                this.adapter = value;

                if (this.adapter != null)
                {
                    this.adapter.DataSetChanged +=
                        this.LinearLayoutAdapterDataSetChanged;
                }

                if (bindableAdapter != null)
                {
                    bindableAdapter.ItemsSource = null;
                }
            }
        }

        public ITemplateSelector ItemTemplateSelector
        {
            // Without an adapter, reads return null and writes are dropped.
            get => this.adapter?.ItemTemplateSelector;
            set
            {
                if (this.adapter != null)
                    this.adapter.ItemTemplateSelector = value;
            }
        }

        public void LinearLayoutAdapterDataSetChanged(object sender, NotifyCollectionChangedEventArgs eventArgs)
        {
            switch (eventArgs.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Each change is posted with MainThread.BeginInvokeOnMainThread, so child
                    // views are edited on the main thread even when the collection changes
                    // elsewhere.
                    Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() => Add(eventArgs.NewStartingIndex, eventArgs.NewItems.Count));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() => Remove(eventArgs.OldStartingIndex, eventArgs.OldItems.Count));
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // A replace that changes the item count cannot be applied in place, so it
                    // triggers a full Refill.
                    if (eventArgs.NewItems.Count != eventArgs.OldItems.Count)
                    {
                        Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(Refill);
                    }
                    else
                    {
                        Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() => Replace(eventArgs.NewStartingIndex, eventArgs.NewItems.Count));
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(Refill);
                    break;
                case NotifyCollectionChangedAction.Reset:

                    Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(Refill);
                    
                    break;
                default:
                    // Any action outside the five handled ones throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void Refill()
        {
            RemoveAllViews();

            // Rebuilds every child from the adapter's current count, passing null as convertView
            // so each view is newly created.
            for (int i = 0, count = Adapter.Count; i < count; i++)
            {
                AddView(Adapter.GetView(i, null, this));
            }
        }

        private void Add(int insertionIndex, int count)
        {
            for (var i = 0; i < count; i++)
            {
                AddView(Adapter.GetView(insertionIndex + i, null, this), insertionIndex + i);
            }
        }

        public override void AddView(View child, int index)
        {
            if (IsFixedSize)
            {
                // Each child's weight becomes 1 / Adapter.Count, with its width and height kept.
                // With 4 items, every child gets 0.25. Existing children whose layout parameters
                // are LinearLayout.LayoutParams get the new weight as well. The child must already
                // have layout parameters.
                child.LayoutParameters = new LayoutParams(child.LayoutParameters.Width, child.LayoutParameters.Height, 1.0f / Adapter.Count);
                for (var i = 0; i < ChildCount; i++)
                {
                    if (GetChildAt(i).LayoutParameters is LayoutParams existing)
                        existing.Weight = 1.0f / Adapter.Count;
                }
            }
            base.AddView(child, index);
        }
        
        private void Remove(int removalIndex, int count)
        {
            for (var i = 0; i < count; i++)
            {
                // The same index is removed count times because the later children shift down each
                // time. Index 2 with count 3 removes the children that were at 2, 3 and 4.
                RemoveViewAt(removalIndex);
            }
        }

        private void Replace(int startIndex, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Each slot is removed and then refilled at the same index, so the positions of
                // the other children do not change.
                RemoveViewAt(startIndex + i);
                AddView(Adapter.GetView(startIndex + i, null, this), startIndex + i);
            }
        }
    }
}
