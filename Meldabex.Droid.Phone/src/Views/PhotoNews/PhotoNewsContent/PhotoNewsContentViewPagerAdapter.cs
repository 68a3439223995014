/*
 * View pager adapter that shows each photo item of a bound collection as a full-size image loaded
 * through Glide. Setting ItemsSource replaces a weak subscription to the collection's change
 * events, so any change causes a full NotifyDataSetChanged. InstantiateItem creates one image view
 * per position and sets its URL. DestroyItem unhooks the click handler and clears the Glide
 * request. A tap finds the photo item whose URL matches the tapped image and runs ItemClick with
 * it.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using AndroidX.ViewPager.Widget;
using Bumptech.Glide;
using Java.Lang;
using MvvmCross.Base;
using MvvmCross.Binding.Extensions;
using MvvmCross.ViewModels;
using MvvmCross.WeakSubscription;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Meldabex.Core.ViewModels.PhotoViewer.Items;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;

namespace Meldabex.Droid.Phone.Views.PhotoNews.PhotoNewsContent
{
    public class PhotoNewsContentViewPagerAdapter : PagerAdapter, IMvxViewPagerAdapter
    {
        private IEnumerable _itemsSource;
        /// <summary>
        /// Subscription to the current source's CollectionChanged events. It is replaced when the
        /// source changes and released in Dispose.
        /// </summary>
        private IDisposable _subscription;

        protected ICommand _itemClick;

        public PhotoNewsContentViewPagerAdapter()
        {
        }

        protected PhotoNewsContentViewPagerAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set => SetItemsSource(value);
        }

        /// <summary>
        /// Counts by enumerating the source each time the pager asks.
        /// </summary>
        public override int Count => _itemsSource.Count();

        public ICommand ItemClick
        {
            get => _itemClick;
            set
            {
                if (_itemClick == value)
                {
                    return;
                }

                _itemClick = value;
            }
        }

        public int ItemTemplateId { get; set; }

        /// <summary>
        /// Assigning the same reference does nothing. Otherwise the old subscription is disposed
        /// first, so the previous collection's events stop reaching this adapter. Only
        /// INotifyCollectionChanged sources get a new subscription; changes to a plain list are not
        /// seen until the source is assigned again. The weak subscription does not keep the adapter
        /// alive through the collection.
        /// </summary>
        protected virtual void SetItemsSource(IEnumerable value)
        {
            if (_itemsSource == value)
                return;

            if (_itemsSource == value)
                return;

            if (_subscription != null)
            {
                _subscription.Dispose();
                _subscription = null;
            }

            _itemsSource = value;

            var newObservable = _itemsSource as INotifyCollectionChanged;
            if (newObservable != null)
            {
                _subscription = newObservable.WeakSubscribe(OnItemsSourceCollectionChanged);
            }

            // Runs after every real replacement, including a replacement with null.
            NotifyDataSetChanged();
        }

        protected virtual void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyDataSetChanged(e);
        }

        /// <summary>
        /// The event details are ignored, and any add, remove or move refreshes the whole pager.
        /// </summary>
        protected virtual void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
        {
            base.NotifyDataSetChanged();
        }

        /// <summary>
        /// Does nothing when the command or item is null or when CanExecute returns false for the
        /// item.
        /// </summary>
        protected virtual void ExecuteCommandOnItem(ICommand command, object dataContext)
        {
            if (command == null)
                return;

            var item = dataContext;
            if (item == null)
                return;

            if (!command.CanExecute(item))
                return;

            command.Execute(item);
        }

        /// <summary>
        /// Returns -1 when no source is set; otherwise returns the item's position as given by
        /// GetPosition.
        /// </summary>
        public int GetItemVMPosition(object dataContext)
        {
            var source = ItemsSource;
            if (source == null)
                return -1;

            return source.GetPosition(dataContext);
        }

        public object GetRawItem(int position)
        {
            return _itemsSource.ElementAt(position);
        }

        /// <summary>
        /// Releases the subscription, then disposes the items source if it is disposable, then
        /// drops both references before the base dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_subscription != null)
            {
                _subscription.Dispose();
                _subscription = null;
            }

            if (_itemsSource != null)
            {
                _itemsSource.DisposeIfDisposable();
                _itemsSource = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Each page is a single GlideImageView that fills the container. The view itself is
        /// returned as the page key, which IsViewFromObject compares.
        /// </summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var item = GetRawItem(position) as PhotoItemVM;

            var image = new GlideImageView(container.Context);
            image.Click += View_Click;
            image.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            container.AddView(image);
            image.ImageUrl = item.ImageUrl;
            return image;
        }

        private void View_Click(object sender, System.EventArgs e)
        {
            GlideImageView image = sender as GlideImageView;

            if (image != null)
            {
                // Pages keep no item reference, so the tapped photo is found by URL. When two
                // items share a URL, the first one in the collection is passed.
                var photoItem = (ItemsSource as MvvmCross.ViewModels.MvxObservableCollection<PhotoItemVM>).FirstOrDefault(t => t.ImageUrl == image.ImageUrl);
                if (photoItem != null)
                {
                    ExecuteCommandOnItem(ItemClick, photoItem);
                }
            }
        }

        /// <summary>
        /// Unhooking the click, clearing Glide's request for the view and removing the view all
        /// happen for each destroyed page.
        /// </summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            if (@object is GlideImageView view
                && view != null)
            {
                view.Click -= View_Click;
                Glide.With(view.Context).Clear(view);
                container.RemoveView(view);
            }
        }

        /// <summary>
        /// This View overload unhooks the click and clears Glide, but it does not remove the view
        /// from the container.
        /// </summary>
        public override void DestroyItem(View container, int position, Java.Lang.Object @object)
        {
            if (@object is GlideImageView view
                && view != null)
            {
                view.Click -= View_Click;
                Glide.With(view.Context).Clear(view);
            }
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            // The page key is the view itself, so a page matches only its own view reference.
            return (@object as GlideImageView) == (view as GlideImageView);
        }
    }
}
