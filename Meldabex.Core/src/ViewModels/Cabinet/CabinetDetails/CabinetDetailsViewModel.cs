/*
 * Builds the account summary screen. Init first awaits GetData, which fetches the merged orders
 * through the user service. It then fills Items with rows for the signed-in user's contact
 * details, subscription number and discount card number, an optional barcode button, and finally
 * the categories passed in. The fetched orders stay in a field, so the barcode command can check
 * again for upcoming subscription matches when it opens the tickets screen. Category selection,
 * from either the list selection command or the subcategory command, is forwarded to the
 * OnSelectionChanged callback, which can only be assigned from inside this assembly.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ConnectionBase.Exceptions;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.API.Models.Orders;
using Meldabex.API.Models.UserModels;
using Meldabex.API.Services;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Cabinet;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Cabinet.CabinetDetails.Items;
using Meldabex.Core.ViewModels.Cabinet.Settings;
using Meldabex.Core.ViewModels.Cabinet.Tickets;

namespace Meldabex.Core.ViewModels.Cabinet.CabinetDetails
{
    public class CabinetDetailsViewModel : BasePageViewModel
    {
        #region Variables

        /// <summary>
        /// Result of the last GetData call. It stays null when the fetch fails or is cancelled, and
        /// every reader treats null as no orders, no subscription number and no upcoming matches.
        /// </summary>
        private TicketsOrdersModel? _mergedOrders;

        #endregion

        #region Commands

        private IMvxCommand? _selectionChangedCommand;
        /// <summary>
        /// Takes any object because the list mixes row types; only Category rows are passed on to
        /// OnSelectionChanged, and any other row is ignored.
        /// </summary>
        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ??= new MvxCommand<object>(OnSelectionChangedExecute);

        private IMvxCommand? _cabinetSubcategoryCommand;
        public IMvxCommand CabinetSubcategoryCommand => _cabinetSubcategoryCommand ??= new MvxCommand<Category>(OnCabinetSubcategoryExecute);

        private IMvxCommand? _showBarcodeCommand;
        public IMvxCommand ShowBarcodeCommand => _showBarcodeCommand ??= new MvxCommand(OnShowBarcodeExecute);

        #endregion

        #region Actions

        /// <summary>
        /// Receives each selected category; while no handler is assigned, selections are dropped
        /// without error.
        /// </summary>
        public Action<Category>? OnSelectionChanged { get; internal set; }

        #endregion

        #region Properties

        private string _name = null!;
        public string Name { get => _name; set => SetProperty(ref _name, value); }

        private List<object> _items = null!;
        /// <summary>
        /// Mixed list the view renders, in this order: CabinetDetailItemVM rows, at most one
        /// CabinetDetailButtonItemVM, then Category rows.
        /// </summary>
        public List<object> Items { get => _items; set => SetProperty(ref _items, value); }

        private CabinetDetailButtonItemVM _barcodeButton = null!;
        public CabinetDetailButtonItemVM BarcodeButton { get => _barcodeButton; set => SetProperty(ref _barcodeButton, value); }

        private List<CabinetDetailItemVM> _detailItems = null!;
        /// <summary>
        /// Holds the same CabinetDetailItemVM instances that Init puts into Items, without the
        /// button and the categories.
        /// </summary>
        public List<CabinetDetailItemVM> DetailItems { get => _detailItems; set => SetProperty(ref _detailItems, value);}

        private List<Category> _subcategories = null!;
        public List<Category>? Subcategories { get => _subcategories; set => SetProperty(ref _subcategories, value); }

        private IUserService? _apiService;
        /// <summary>
        /// Resolved from the MvvmCross container on first access and reused afterwards.
        /// </summary>
        public IUserService ApiService => _apiService ??= Mvx.Resolve<IUserService>();

        #endregion

        public CabinetDetailsViewModel()
        {
            Items = new List<object>();
            DetailItems = new List<CabinetDetailItemVM>();
            Subcategories = new List<Category>();
        }

        #region Private methods

        private void InitFromBundle(BaseBundle baseBundle)
        {
            // A bundle with NavigationType.None falls back to ClearAndPush; any other value is
            // used as given.
            VmNavigationType = baseBundle.NavigationType == NavigationType.None ? NavigationType.ClearAndPush : baseBundle.NavigationType;
        }

        private void OnSelectionChangedExecute(object item)
        {
            if (item is Category category)
            {
                OnSelectionChanged?.Invoke(category);
            }
        }

        private void OnCabinetSubcategoryExecute(Category item)
        {
            OnSelectionChanged?.Invoke(item);
        }

        private void OnShowBarcodeExecute()
        {
            // A null _mergedOrders counts as no valid subscription period, so the flag is false.
            bool abonementPeriodIsValid = _mergedOrders?.ExistAbonComingMatches() ?? false;

            // Only the subscription flag is computed here; the other arguments are fixed for every
            // call.
            var bundle = new TicketsBundle(NavigationType.Push, null, abonementPeriodIsValid, null, true);
            ShowViewModel<TicketsViewModel>(bundle);
        }

        #endregion

        #region Override methods

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // Keeps a copy of the raw bundle data in SaveBundle before reading it as a BaseBundle.
            SaveBundle = new MvxBundle(parameters.Data);
            var bundle = parameters.ReadAs<BaseBundle>();
            InitFromBundle(bundle);
        }

        protected async Task LoadContent()
        {
        }

        private async Task GetData()
        {
            // Each outcome ends by clearing Loading, because every exception type is caught below.
            // Cancellation is swallowed, connection and other errors go to the base handlers, and
            // on any failure _mergedOrders keeps its previous value.
            Loading = true;
            try
            {
                _mergedOrders = await ApiService.GetMergedOrders(OnUnbindCTS);
            }
            catch (OperationCanceledException) { }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
            finally { }

            Loading = false;
        }

        public override void Start()
        {
            base.Start();
            // The returned task is discarded, so Start returns without waiting for LoadContent.
            _ = Task.Run(LoadContent);
        }

        /// <summary>
        /// Must be called with the categories to show. It awaits GetData first because the
        /// subscription, card and button rows below all read _mergedOrders.
        /// </summary>
        public async Task Init(IEnumerable<Category> items)
        {
            await GetData();

            // Copies the sequence, so later changes to the caller's collection do not reach
            // Subcategories. The same sequence is enumerated again at the end for Items.
            Subcategories = new List<Category>(items);

            var user = Mvx.Resolve<ISessionService>().User;
            // With no signed-in user, Items is not reset, and only the categories are appended to
            // it.
            if (user != null)
            {
                Name = $"{user.Name} {user.Surname}";
                // Replaced through SetProperty, which notifies the view once. The Add calls below
                // raise no notification of their own, because List<T> has none.
                Items = new List<object>();

                CabinetDetailItemVM detailItem;

                // A row is added only when its value is non-empty, so the number of rows ranges
                // from none to four.
                if (!string.IsNullOrEmpty(user.Email))
                {
                    Items.Add(detailItem = new CabinetDetailItemVM { Key = CabinetResources.Email, Value = user.Email });
                    DetailItems.Add(detailItem);
                }

                if (!string.IsNullOrEmpty(user.Phone))
                {
                    Items.Add(detailItem = new CabinetDetailItemVM { Key = CabinetResources.Phone, Value = user.Phone });
                    DetailItems.Add(detailItem);
                }

                string? orderNumber = _mergedOrders?.AbonementNuber;
                if (!string.IsNullOrEmpty(orderNumber))
                {
                    Items.Add(detailItem = new CabinetDetailItemVM { Key = CabinetResources.MainSubscription, Value = orderNumber });
                    DetailItems.Add(detailItem);
                }

                OptimalCard? card = _mergedOrders?.OptimalCard;
                // card?.Value is null when either _mergedOrders or its card is null, so this one
                // check covers both cases.
                if (!string.IsNullOrEmpty(card?.Value))
                {
                    Items.Add(detailItem = new CabinetDetailItemVM { Key = CabinetResources.DiscountCardNumber, Value = card.Value });
                    DetailItems.Add(detailItem);
                }

                var ticketPeriodIsValid = _mergedOrders?.ExistTicketComingMatches() ?? false;
                var abonementPeriodIsValid = _mergedOrders?.ExistAbonComingMatches() ?? false;

                // The button appears when at least one kind of upcoming match exists. Any upcoming
                // ticket match selects the closest-match title, even when a subscription match
                // exists too. The barcode title is used only for subscription matches alone, for
                // example ticket=false and abonement=true.
                if (abonementPeriodIsValid || ticketPeriodIsValid)
                {
                    string title = string.Empty;
                    if (abonementPeriodIsValid && ticketPeriodIsValid)
                    {
                        title = CabinetResources.ShowClosestMatchTickets.ToUpper();
                    }
                    else if (ticketPeriodIsValid)
                    {
                        title = CabinetResources.ShowClosestMatchTickets.ToUpper();
                    }
                    else
                    {
                        title = CabinetResources.ShowSubscriptionBarcode.ToUpper();
                    }

                    // Also stored in BarcodeButton; tapping it runs OnShowBarcodeExecute, which
                    // opens TicketsViewModel.
                    Items.Add(BarcodeButton = new CabinetDetailButtonItemVM { Title = title, ClickCommand = ShowBarcodeCommand });
                }
            }

            // Categories always come last, after the user rows and the button.
            Items.AddRange(items);
        }

        #endregion
    }
}
