/*
 * Lists shop orders. Start launches a background load that fetches orders from the shop service,
 * wraps each one in a ShopOrderItemVm, and sets Items and HavingData on the main thread. Tapping
 * an unpaid order opens its payment link in the browser. The navigation type is read from the
 * incoming bundle.
 */
namespace Meldabex.Core.ViewModels.Cabinet.Orders
{
    using MvvmCross;
    using MvvmCross.Commands;
    using MvvmCross.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using ConnectionBase.Exceptions;
    using Xamarin.Essentials;
    using Meldabex.API.Models.Orders;
    using Meldabex.API.Services;
    using Meldabex.Core.Extentions;
    using Meldabex.Core.Models.Bundles;
    using Meldabex.Core.ViewModels._base;

    public class ShopOrdersViewModel : BasePageViewModel
    {
        private IMvxCommand _selectionChangedCommand;
        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ?? 
            (_selectionChangedCommand = new MvxCommand<ShopOrderItemVm>(OnItemSelectionChanged));


        private List<ShopOrderItemVm> _items;
        public List<ShopOrderItemVm> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }


        private bool _havingData;
        public bool HavingData
        {
            get => _havingData;
            set => SetProperty(ref _havingData, value);
        }


        private IShopService _apiService;
        public IShopService ApiService => _apiService ??
            (_apiService = Mvx.Resolve<IShopService>());

        public ShopOrdersViewModel()
        {
            Items = new List<ShopOrderItemVm>();
            // Starts as true so the empty state is not shown before the first load finishes.
            // GetOrders then sets it from the result.
            HavingData = true;
        }


        private void InitFromBundle(BaseBundle bundle)
        {
            // A bundle with no navigation type falls back to ClearAndPush. Any other value is
            // kept.
            VmNavigationType = bundle.NavigationType == Models.NavigationType.None ? Models.NavigationType.ClearAndPush : bundle.NavigationType;
        }

        /// <summary>
        /// Only the order model is used, and the key of the pair is dropped.
        /// </summary>
        private ShopOrderItemVm SetupItem(KeyValuePair<string, ShopOrderModel> order)
        {
            return new ShopOrderItemVm(order.Value);
        }

        private async Task LoadContent()
        {
            // GetOrders catches its own errors, so Loading is reset even when the request fails or
            // is cancelled.
            Loading = true;
            await GetOrders();
            Loading = false;
        }

        private async Task GetOrders()
        {
            var items = new List<ShopOrderItemVm>();

            try
            {
                var orders = await ApiService.GetOrders(OnUnbindCTS.Token);

                // A null or empty result leaves Items unchanged and items empty, so HavingData
                // becomes false below.
                if(!orders.IsNullOrEmpty())
                {
                    items = new List<ShopOrderItemVm>(orders.Select(SetupItem));

                    // Items is bound to the view, and this code runs on a Task.Run worker, so the
                    // list is swapped on the main thread.
                    InvokeOnMainThread(() =>
                    {
                        Items = items;
                    }, true);
                }
            }
            catch (OperationCanceledException) { }
            catch (ConnectionException cEx)
            {
                OnConnectionException(cEx);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            // This also runs after a cancelled or failed request. In that case items is still
            // empty, so HavingData turns false.
            InvokeOnMainThread(() => HavingData = !items.IsNullOrEmpty(), true);
        }

        private void OnItemSelectionChanged(ShopOrderItemVm item)
        {
            // Paid orders do nothing when tapped. Unpaid ones open the same URL as
            // ShopOrderItemVm.ShowInBrowserCommand.
            if(!item.Paid)
            {
                Browser.OpenAsync(item.PayUrl);
            }
        } 



        #region BaseViewModel implementation

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            SaveBundle = new MvxBundle(parameters.Data);

            var baseBundle = parameters.ReadAs<BaseBundle>();

            InitFromBundle(baseBundle);
        }



        public override void Start()
        {
            base.Start();

            // Loading runs on a thread-pool task so Start returns at once.
            Task.Run(LoadContent);
        }

        #endregion
    }
}
