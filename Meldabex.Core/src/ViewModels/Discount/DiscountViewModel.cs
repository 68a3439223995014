/*
 * Drives a screen that lists discount shops with category filters, search and paging, for the
 * discount type passed in the navigation bundle. InitFromBundle sets DiscountType and the shared
 * ShopsFilter before Start loads the categories and the first page of shops together on a
 * background task. Search, search cancel and a category picker each rebuild the filter through
 * SetupShopsFilter and reload the list from offset zero, while LoadMoreContent appends further
 * pages. ShopsFilter carries state across calls: its Offset grows by each page received, and its
 * Categories are rebuilt from each category item's selected variant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Meldabex.API;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.ViewModels.Discount.Items;

using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Discount
{
    public class DiscountViewModel : RefreshViewModel
    {
        private IMvxCommand _searchCommand;
        private IMvxCommand _cancelSearchCommand;
        private IMvxCommand _categoriesSelectionCommand;
        private IMvxCommand _shopsSelectionCommand;
        private IMvxCommand _pickerDoneCommand;
        private IMvxCommand _fullScreenCommand;

        private string _searchText;
        private List<DiscountCategoryItemVm> _categories;
        private MvxObservableCollection<DiscountShopItemVm> _shops;
        private DiscountCategoryItemVm _selectedCategory;
        private bool _pickerVisible;
        private bool _fullScreen;
        private string _title;

        private IDiscountService _apiService;

        /// <summary>
        /// Each command is created on first read and cached, so bindings keep getting the same
        /// instance.
        /// </summary>
        public IMvxCommand SearchCommand => _searchCommand ?? (_searchCommand = new MvxCommand(OnSearchExecute));

        public IMvxCommand CancelSearchCommand => _cancelSearchCommand ?? (_cancelSearchCommand = new MvxCommand(OnSearchCancelExecute));

        public IMvxCommand CategoriesSelectionCommand => _categoriesSelectionCommand ?? (_categoriesSelectionCommand = new MvxCommand<DiscountCategoryItemVm>(OnCategorySelected));

        public IMvxCommand ShopsSelectionCommand => _shopsSelectionCommand ?? (_shopsSelectionCommand = new MvxCommand(OnShopSelected));

        public IMvxCommand PickerDoneCommand => _pickerDoneCommand ?? (_pickerDoneCommand = new MvxCommand(OnPickerDoneExecute));

        public IMvxCommand FullScreenCommand
        {
            get
            {
                // Each execution flips FullScreen, and SetProperty raises the change notification.
                return _fullScreenCommand = _fullScreenCommand ?? new MvxCommand(() => FullScreen = !FullScreen);
            }
        }

        /// <summary>
        /// Shared query state for every shops request: page size, offset, search text, selected
        /// categories and shops type.
        /// </summary>
        internal DiscountShopsFilter ShopsFilter { get; private set; }

        public DiscountShopsType DiscountType { get; private set; }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                SetProperty(ref _searchText, value);
            }
        }

        public List<DiscountCategoryItemVm> Categories
        {
            get { return _categories; }
            set
            {
                SetProperty(ref _categories, value);
            }
        }

        public MvxObservableCollection<DiscountShopItemVm> Shops
        {
            get { return _shops; }
            set
            {
                SetProperty(ref _shops, value);
            }
        }

        public DiscountCategoryItemVm SelectedCategory
        {
            get { return _selectedCategory; }
            set
            {
                SetProperty(ref _selectedCategory, value);
            }
        }

        public bool PickerVisible
        {
            get { return _pickerVisible; }
            set
            {
                SetProperty(ref _pickerVisible, value);
            }
        }

        public bool FullScreen
        {
            get { return _fullScreen; }
            set
            {
                SetProperty(ref _fullScreen, value);
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                SetProperty(ref _title, value);
            }
        }

        public IDiscountService ApiService
        {
            // Resolved from the MvvmCross container on first use, then cached.
            get { return _apiService ?? (_apiService = Mvx.Resolve<IDiscountService>()); }
        }

        public DiscountViewModel()
        {
            AnalyticsName = DiscountType == DiscountShopsType.DiscountCard ? "Дисконтная карта" : "Магазин - Фирменные магазины";
            // The page size is 10, so a page of 10 or more items keeps paging on. Categories
            // starts empty, so the first request sends no category filter.
            ShopsFilter = new DiscountShopsFilter { Count = 10, Categories = new List<DiscountCategory>() };
            Shops = new MvxObservableCollection<DiscountShopItemVm>();
        }

        private void InitFromBundle(DiscountBundle bundle)
        {
            // An Undefined navigation type falls back to ClearAndPush.
            VmNavigationType = bundle.NavigationType == NavigationType.Undefined ? NavigationType.ClearAndPush : bundle.NavigationType;
            DiscountType = bundle.DiscountType;
            // Shop requests read the type only from the filter, so the filter must match
            // DiscountType.
            ShopsFilter.ShopsType = bundle.DiscountType;
            Title = DiscountType == DiscountShopsType.DiscountCard ? Resources.Discount.DiscountResources.Title : Resources.Contacts.ContactsResources.ShopsOnMap;
        }

        private async Task LoadContent()
        {
            Loading = true;

            // Categories and shops load at the same time, and Loading stays true until both
            // finish. Each loader catches its own exceptions, so one failure does not stop the
            // other.
            await Task.WhenAll(LoadDiscountCategories(), LoadDiscountShops());

            Loading = false;
        }

        private async Task LoadDiscountCategories()
        {
            try
            {
                var categories = await ApiService.LoadDiscountCategories(DiscountType);

                if (categories.IsNullOrEmpty() == false)
                {
                    // Each item gets OnInnerCategoryVariantSelected as its callback, so choosing a
                    // variant inside an item closes the picker and reloads. A null or empty result
                    // leaves the previous Categories in place.
                    Categories = new List<DiscountCategoryItemVm>(categories?.Select(x => new DiscountCategoryItemVm(x, OnInnerCategoryVariantSelected)));
                }
            }
            catch (ConnectionBase.Exceptions.ConnectionException e)
            {
                OnConnectionException(e);
            }
            catch (Exception e)
            {
                OnException(e);
            }
        }

        private void OnInnerCategoryVariantSelected(DiscountCategoryItemVm obj)
        {
            SelectedCategory = obj;
            OnPickerDoneExecute();
        }

        /// <summary>
        /// With reload the list is replaced by the returned page; otherwise the page is appended.
        /// Callers reset Offset through SetupShopsFilter before a reload.
        /// </summary>
        private async Task LoadDiscountShops(bool reload = false)
        {
            try
            {
                var items = await ApiService.LoadDiscountShops(ShopsFilter);

                if (items.IsNullOrEmpty() == false)
                {
                    if (reload)
                    {
                        // Reset before the page count is added, so after a reload Offset equals
                        // the size of the first page.
                        ShopsFilter.Offset = 0;
                        Shops = new MvxObservableCollection<DiscountShopItemVm>(items.Select(x => new DiscountShopItemVm(x)));
                    }
                    else
                    {
                        Shops.AddRange(items.Select(x => new DiscountShopItemVm(x)).ToList());
                    }

                    // A full page means more may follow. With Count 10, a page of 10 items keeps
                    // CanLoadMore true and moves Offset from 0 to 10. A page of 7 items turns
                    // paging off and moves it to 7.
                    CanLoadMore = (items.Count >= ShopsFilter.Count);
                    ShopsFilter.Offset += items.Count;
                }
                else
                {
                    // An empty reload clears stale shops, while an empty append keeps the list and
                    // only stops paging.
                    if (reload)
                    {
                        Shops.Clear();
                    }
                    CanLoadMore = false;
                }
            }
            catch (ConnectionBase.Exceptions.ConnectionException e)
            {
                OnConnectionException(e);
            }
            catch (Exception e)
            {
                OnException(e);
            }
        }

        private void OnSearchExecute()
        {
            // Runs the reload on the thread pool so the command returns at once. ReloadContent
            // rebuilds the filter from the current SearchText.
            Task.Run(ReloadContent);
        }

        private void OnSearchCancelExecute()
        {
            // Clearing the text first makes SetupShopsFilter send an empty search.
            SearchText = string.Empty;
            Task.Run(ReloadContent);
        }

        private void OnCategorySelected(DiscountCategoryItemVm item)
        {
            SelectedCategory = item;
            PickerVisible = true;
        }

        private void OnShopSelected()
        {
        }

        private void OnPickerDoneExecute()
        {
            PickerVisible = false;
            if (SelectedCategory == null)
                return;

            // If no variant was chosen, the first variant name is selected. The item's
            // SelectedVariant setter then fills SelectedValue before the reload builds the filter.
            if (SelectedCategory.SelectedValue == null)
            {
                SelectedCategory.SelectedVariant = SelectedCategory.Variants.FirstOrDefault();
            }

            Task.Run(ReloadContent);
        }

        /// <summary>
        /// Must run before each reload, so paging restarts and the filter reflects the latest
        /// search text and category choices.
        /// </summary>
        private void SetupShopsFilter()
        {
            ShopsFilter.Offset = 0;
            ShopsFilter.SearchText = SearchText;
            // Only categories with a chosen variant are sent, each as a copy that holds just that
            // one variant.
            ShopsFilter.Categories = Categories.IsNullOrEmpty() ? new List<DiscountCategory>() : new List<DiscountCategory>(Categories.Where(x => x.SelectedValue != null).Select(x => x.SelectedValue));
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // Stores the incoming bundle data in a new SaveBundle, then parses it as a
            // DiscountBundle.
            SaveBundle = new MvxBundle(parameters.Data);
            var discountParameters = parameters.ReadAs<DiscountBundle>();
            InitFromBundle(discountParameters);
        }

        /// <summary>
        /// Loading is set here rather than in LoadDiscountShops, so appending pages through
        /// LoadMoreContent does not toggle it.
        /// </summary>
        protected override async Task ReloadContent()
        {
            Loading = true;
            SetupShopsFilter();
            await LoadDiscountShops(reload: true);
            Loading = false;
        }

        protected override async Task LoadMoreContent()
        {
            // Skips the request once a short or empty page has turned CanLoadMore off.
            if (CanLoadMore)
            {
                await LoadDiscountShops();
            }
        }

        public override void Start()
        {
            base.Start();
            // Runs the first load in the background after the base start logic. It depends on
            // InitFromBundle having already set DiscountType.
            Task.Run(LoadContent);
        }
    }
}
