/*
 * Base RecyclerView adapter for sliding-tab pages. Subclasses supply the template selectors for
 * header and content items and may override the layout managers, which are horizontal linear lists
 * by default. Setting ItemsSource moves the collection-change subscription from the old source to
 * the new one and asks for a Reset notification on the main thread. The override of
 * NotifyDataSetChanged(e) raises UpdateDataSourceEvent after the base notification, which is how a
 * hosting view learns that the data was replaced.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Android.Runtime;
using MvvmCross.Binding.Extensions;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;

// ReSharper disable once CheckNamespace
namespace Meldabex.Droid.Phone.Base.Controls.SlidingTabs
{
	public abstract class BaseSlidingTabsViewAdapter : RecycleViewBindableAdapter
	{
        public delegate void UpdateDataSourceHandle();

        #region Properties

        public abstract TemplateSelector HeaderRecyclerViewTemplateSelector { get; }

        public abstract TemplateSelector ContentRecyclerViewTemplateSelector { get; }

		/// <summary>
		/// Each read builds a new layout manager. A RecyclerView cannot share one with another
		/// list, so the header and content lists need separate instances.
		/// </summary>
		public virtual AndroidX.RecyclerView.Widget.RecyclerView.LayoutManager ContentRecyclerViewLayoutManager
			=> new MvvmCross.DroidX.RecyclerView.MvxGuardedLinearLayoutManager(Android.App.Application.Context) {
				Orientation = AndroidX.RecyclerView.Widget.LinearLayoutManager.Horizontal
			};

		public virtual AndroidX.RecyclerView.Widget.RecyclerView.LayoutManager HeaderRecyclerViewLayoutManager
			=> new MvvmCross.DroidX.RecyclerView.MvxGuardedLinearLayoutManager(Android.App.Application.Context) {
				Orientation = AndroidX.RecyclerView.Widget.LinearLayoutManager.Horizontal
			};

        public event UpdateDataSourceHandle UpdateDataSourceEvent;


        public override IEnumerable ItemsSource
        {
	        get => base.ItemsSource;
	        set
	        {
		        // The old source is unsubscribed before the new one is subscribed, so the adapter
		        // does not keep listening to a replaced collection. Re-assigning the same
		        // collection leaves exactly one subscription.
		        if(base.ItemsSource != null)
		        {
			        if(base.ItemsSource is INotifyCollectionChanged itemsSourceCollection)
			        {
				        itemsSourceCollection.CollectionChanged -= ItemsSourceCollectionChanged;
			        }
		        }

		        if(value != null)
		        {
			        if(value is INotifyCollectionChanged collection)
			        {
				        collection.CollectionChanged += ItemsSourceCollectionChanged;
			        }
		        }

		        base.ItemsSource = value;

		        // RecyclerView updates belong on the main thread. This Reset goes through the
		        // NotifyDataSetChanged(e) override below, so it also raises UpdateDataSourceEvent.
		        Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
		        {
			        NotifyDataSetChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		        });
	        }
        }

        #endregion

        public override int GetItemViewType(int position)
		{
			var item = GetItem(position);
			// View types come from the content selector. Because GetItem can return null, the
			// selector may receive null here.
			return ContentRecyclerViewTemplateSelector.GetItemViewType(item);
		}


		public override object GetItem(int viewPosition)
		{
			// Any exception thrown by the lookup is swallowed and becomes null.
			try
			{
				return ItemsSource.ElementAt(viewPosition);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Collection changes call the parameterless base overload directly, not the
		/// NotifyDataSetChanged(e) override below.
		/// </summary>
		protected virtual void ItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => base.NotifyDataSetChanged();

		public override void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
		{
			base.NotifyDataSetChanged(e);
			UpdateDataSourceEvent?.Invoke();
		}

		#region Constructors

		protected BaseSlidingTabsViewAdapter()
		{}

		protected BaseSlidingTabsViewAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
		{}

		protected BaseSlidingTabsViewAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{}

		#endregion
	}
}
