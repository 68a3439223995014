namespace Meldabex.Core.ViewModels.Cabinet.Tickets
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using ConnectionBase.Exceptions;
    using MvvmCross;
    using MvvmCross.ViewModels;
    using Meldabex.API.Models.Orders;
    using Meldabex.API.Services;
    using Meldabex.Core.Extentions;
    using Meldabex.Core.Models;
    using Meldabex.Core.Models.Bundles;

    /// <summary>
    /// Older "my tickets" screen: the tickets of the paid orders in two tabs, season passes
    /// (AbonItems) and everything else (Tickets). Orders come from the bundle, or from the
    /// server when the bundle has none.
    /// </summary>
    public class TicketsViewModel : BasePageViewModel
    {
        private List<TicketsOrderModel> _orders;
        private string _barcode;
        private bool _showTicketsForNearestMatch;

        public MvxObservableCollection<TicketItemVm> AbonItems { get; } = new MvxObservableCollection<TicketItemVm>();

        public MvxObservableCollection<TicketItemVm> Tickets { get; } = new MvxObservableCollection<TicketItemVm>();

        /// <summary>
        /// True opens the screen on the season passes tab, false on the tickets tab.
        /// </summary>
        public bool Subscriptions { get; private set; }

        /// <summary>
        /// Position in the opening tab to scroll to, or -1: the ticket with the bundle's barcode,
        /// else, when asked for, the ticket of the nearest coming match.
        /// </summary>
        private int _scrollTo = -1;
        public int ScrollTo
        {
            get => _scrollTo;
            private set => SetProperty(ref _scrollTo, value);
        }

        private IUserService _apiService;
        public IUserService ApiService => _apiService ?? (_apiService = Mvx.IoCProvider.Resolve<IUserService>());

        public TicketsViewModel()
        {
            AnalyticsName = "Билеты";
        }

        private async Task LoadContent()
        {
            Loading = true;
            try
            {
                var orders = _orders ?? (await ApiService.GetMergedOrders(OnUnbindCTS))?.Orders;

                var items = (orders ?? new List<TicketsOrderModel>())
                    .Where(order => order.PaymentStatus == TicketPaymentStatus.Paid)
                    .SelectMany(order => (order.Tickets ?? new List<TicketModel>()).Select(ticket => SetupItem(order, ticket)))
                    .ToList();

                InvokeOnMainThread(() =>
                {
                    AbonItems.ReplaceWith(items.Where(item => item.Type == TicketType.Abon));
                    Tickets.ReplaceWith(items.Where(item => item.Type != TicketType.Abon));
                    ScrollTo = GetScrollPosition(Subscriptions ? AbonItems : Tickets);
                }, true);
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

            Loading = false;
        }

        private TicketItemVm SetupItem(TicketsOrderModel order, TicketModel ticket)
        {
            // Paid is set before DataInit, which builds the download link only for paid tickets.
            var item = new TicketItemVm(ticket) { Paid = true, OrderNum = order.OrderNum };
            item.DataInit(order, ticket);
            return item;
        }

        private int GetScrollPosition(IList<TicketItemVm> items)
        {
            if (!string.IsNullOrEmpty(_barcode))
                return items.IndexOf(items.FirstOrDefault(item => item.Barcode == _barcode));

            if (_showTicketsForNearestMatch && !Subscriptions)
            {
                // Match dates have no time, so a match today still counts as coming.
                var nearest = items.Where(item => item.MatchDateTime >= DateTime.Today)
                                   .OrderBy(item => item.MatchDateTime)
                                   .FirstOrDefault();
                return items.IndexOf(nearest);
            }

            return -1;
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            SaveBundle = new MvxBundle(parameters.Data);
            var bundle = parameters.ReadAs<TicketsBundle>();

            VmNavigationType = bundle.NavigationType == NavigationType.None ? NavigationType.Push : bundle.NavigationType;
            _orders = bundle.Tickets;
            Subscriptions = bundle.Subscriptions;
            _barcode = bundle.Barcode;
            _showTicketsForNearestMatch = bundle.ShowTickesForNearestMatch;
        }

        public override void Start()
        {
            base.Start();
            Task.Run(LoadContent);
        }
    }
}
