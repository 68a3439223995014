using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Base.Controls
{
    /// <summary>
    /// Pager adapter over a list of view models (ItemsSource), for a pager inside a fragment
    /// (pages go to its child fragment manager). Each page is a fragment bound to its view model:
    /// FragmentCreator's, or a page of the layout TemplateSelector picks for the position
    /// (ItemTemplateId when there is no selector). A page whose view model is not started yet
    /// (IsVmStarted) is started when the page is made; TuneFragment adjusts a page fragment once its
    /// view exists; TitleForViewModel gives the tab titles.
    /// </summary>
    public partial class MvxPagerAdapter : BaseFragmentPagerAdapter, IMvxViewPagerAdapter
    {
        private IEnumerable _itemsSource;

        public MvxPagerAdapter(Context context, IMvxBindingContext bindingContext, FragmentManager fragmentManager, bool isHeader, bool isTablet)
            : base(context, bindingContext, fragmentManager)
        {
            IsHeader = isHeader;
            IsTablet = isTablet;
        }

        protected bool IsHeader { get; }

        protected bool IsTablet { get; }

        public Func<object, string> TitleForViewModel { get; set; }

        public Func<IMvxViewModel, bool> IsVmStarted { get; set; }

        /// <summary>The pages' view models; a collection that changes is followed.</summary>
        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (ReferenceEquals(_itemsSource, value))
                    return;
                if (_itemsSource is INotifyCollectionChanged oldCollection)
                    oldCollection.CollectionChanged -= ItemsSourceCollectionChanged;
                _itemsSource = value;
                if (_itemsSource is INotifyCollectionChanged newCollection)
                    newCollection.CollectionChanged += ItemsSourceCollectionChanged;
                NotifyDataSetChanged();
            }
        }

        public ICommand ItemClick { get; set; }

        public int ItemTemplateId { get; set; }

        public override int Count => ItemsSource?.Cast<object>().Count() ?? 0;

        public int GetItemVMPosition(object dataContext)
        {
            var position = 0;
            foreach (var item in ItemsSource ?? Enumerable.Empty<object>())
            {
                if (Equals(item, dataContext))
                    return position;
                position++;
            }

            return -1;
        }

        public object GetRawItem(int position) => ItemsSource?.Cast<object>().ElementAtOrDefault(position);

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            var title = TitleForViewModel?.Invoke(GetRawItem(position));
            return title == null ? null : new Java.Lang.String(title);
        }

        /// <summary>Makes the page's fragment, binds it to the page's view model and adds it to the pager.</summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var item = GetRawItem(position);
            var viewModel = item as IMvxViewModel;
            if (viewModel != null && IsVmStarted != null && !IsVmStarted(viewModel))
                viewModel.Start();

            var page = AddPage(container, position, viewModel, ItemTemplateId);
            // A page of an item that is not a view model (a hint) is bound to the item itself.
            if (viewModel == null && page is IMvxBindingContextOwner owner && owner.BindingContext != null)
                owner.BindingContext.DataContext = item;
            // A tap on the page runs ItemClick (as it is then) with the page's item.
            if (page.View != null)
                page.View.Click += (sender, e) => { if (ItemClick?.CanExecute(item) == true) ItemClick.Execute(item); };
            return page;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            if (@object is ICustomMvxFragment customFragment)
                DestroyMvxFragment(customFragment);
            else if (@object is Fragment fragment)
                RemoveFragment(fragment);
        }

        /// <summary>Takes the page's fragment out of the pager.</summary>
        protected virtual void DestroyMvxFragment(ICustomMvxFragment fragment)
        {
            if (fragment is Fragment page)
                RemoveFragment(page);
        }

        /// <summary>A page whose view model left the list is dropped.</summary>
        public override int GetItemPosition(Java.Lang.Object @object)
        {
            var viewModel = (@object as IMvxFragmentView)?.ViewModel;
            var position = viewModel == null ? -1 : GetItemVMPosition(viewModel);
            return position < 0 ? PositionNone : position;
        }

        public void Dispose()
        {
            ItemsSource = null;
            ItemClick = null;
        }

        private void ItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => NotifyDataSetChanged();
    }
}
