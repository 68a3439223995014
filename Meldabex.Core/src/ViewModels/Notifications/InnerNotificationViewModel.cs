/*
 * Shows one paged list of notifications whose data comes from a provider delegate called with an
 * offset, a page size and a token. The first load and each refresh fetch offset 0 and replace the
 * list. Load-more appends the page found at _offset. Both paths share _offset and CanLoadMore and
 * update _offset on the main thread together with Items. Selecting a notification marks it read
 * locally and on the server, publishes a count-update message, and then opens its deeplink, its
 * web URL or the details page.
 */
namespace Meldabex.Core.ViewModels.Notifications
{
    using MvvmCross.Commands;
    using MvvmCross.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldabex.API.Models;
    using Meldabex.API.Services;
    using Meldabex.Core.Models;
    using Meldabex.Core.ViewModels.Notifications.Details;
    using Meldabex.Core.Messages;
    using Meldabex.Core.Services;
    using MvvmCross;
    using MvvmCross.Plugin.Messenger;
    using Meldabex.Core.Extentions;
    using Meldabex.Core.Models.Bundles;
    using ConnectionBase.Exceptions;
    using Xamarin.Essentials;

    public class InnerNotificationViewModel : RefreshViewModel
    {
        const int ADS_FREQUENCY = 5;
        int _lastAdsPosition;

        /// <summary>
        /// Passed to every item the list creates, and decides whether those items track how long
        /// they are displayed.
        /// </summary>
        bool _trackItemsAppearance;

        /// <summary>
        /// This is the page size. A page shorter than it ends paging: 10 results keep CanLoadMore
        /// true, while 7 results set it to false.
        /// </summary>
        const int COUNT = 10;

        int _offset;
        /// <summary>
        /// The provider is called as (offset, count, token) and returns one page of notifications.
        /// </summary>
        Func<int, int, CancellationToken, Task<List<Notification>>> _dataProvider;

        IMvxCommand _selectionChangedCommand;
        public IMvxCommand SelectionChangedCommand
        {
            get
            {
                return _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand<IAdFoxViewModel>(OnSelectionExecute));
            }
        }

        MvxObservableCollection<IAdFoxViewModel> _items;
        public MvxObservableCollection<IAdFoxViewModel> Items
        {
            get => _items;
            set
            {
                SetProperty(ref _items, value);
            }
        }

        bool _itemsEmpty;
        public bool ItemsEmpty
        {
            get => _itemsEmpty;
            set => SetProperty(ref _itemsEmpty, value);
        }

        public InnerNotificationViewModel(bool trackItemsAppearance, Func<int, int, CancellationToken, Task<List<Notification>>> dataProvider)
        {
            this.Items = new MvxObservableCollection<IAdFoxViewModel>();
            this._dataProvider = dataProvider;
            this._trackItemsAppearance = trackItemsAppearance;
        }

        async Task LoadItems(bool reloading = false)
        {
            // Clearing ItemsEmpty first hides the empty state while the request is running.
            ItemsEmpty = false;
           
            // A refresh leaves the Loading flag alone, and only the first load sets and clears it.
            if (reloading == false)
            {
                Loading = true;
            }
            
            try
            {
                // A new token source replaces the old one on every full load. Cancelling the old
                // one stops an earlier load, or a load-more, that still holds its token.
                if (OnUnbindCTS != null && OnUnbindCTS.IsCancellationRequested == false)
                {
                    OnUnbindCTS.Cancel();
                }

                OnUnbindCTS = new CancellationTokenSource();

                var notifications = await _dataProvider(0, COUNT, OnUnbindCTS.Token);
                // The offset is reset only after the fetch succeeds. The main-thread block then
                // adds the page size, so after a first page of 10 the next load-more asks from
                // offset 10.
                _offset = 0;

                // Clearing here empties the list even when the result has no items. The
                // main-thread block clears again before adding the new items.
                Items.Clear();

                ItemsEmpty = (notifications.IsNullOrEmpty() == true);
                if (ItemsEmpty == false)
                {
                    // The count is read only when the result is not empty, so it is never read
                    // from a missing list.
                    CanLoadMore = (notifications.Count >= COUNT);

                    InvokeOnMainThread(() =>
                    {
                        Items.Clear();

                        var notificationsAndAdFox = notifications.Select(SetupItem).ToList();
                        Items.AddRange(notificationsAndAdFox);

                        _offset += notifications.Count;
                    }, true);
                }
            }
            catch(OperationCanceledException) // Не нужно обрабатывать
            {

            }
            catch (ConnectionException cex)
            {
                OnConnectionException(cex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            // Cancellation and the other failures are all caught above, so this reset is always
            // reached on the non-refresh path.
            if (reloading == false)
            {
                Loading = false;
            }
        }

        private void OnSelectionExecute(IAdFoxViewModel model)
        {
            // List entries of any other IAdFoxViewModel type are ignored.
            if (!(model is NotificationItemViewModel viewModel))
            {
                return;
            }

            // The item is marked read at once. The server call below runs in the background, and
            // its errors go to OnException.
            viewModel.HasRead = true;

            Task.Run(async () =>
            {
                try
                {
                    await Mvx.Resolve<INotificationsService>().NotificationHasBeenRead(viewModel.Model.Id);
                }
                catch (Exception ex)
                {
                    OnException(ex);
                }
            });

            var messenger = Mvx.Resolve<IMvxMessenger>();
            // The count message is published without waiting for the server call to finish.
            messenger.Publish(new NeedToUpdateNotificationsCountMessage(this));

            // Navigation order: a deeplink wins, then a web URL opened in the browser, and only
            // when both are empty does the details page open with DoublePush.
            if (viewModel.Model != null)
            {
                if (!string.IsNullOrEmpty(viewModel.Model.Deeplink))
                {
                    var service = Mvx.Resolve<IDeeplinkNavigationVmService>();
                    service.NavigateTo(viewModel.Model.Deeplink);
                }  
                else if (!(string.IsNullOrEmpty(viewModel.Model.WebUrl)))
                {
                    Browser.OpenAsync(viewModel.Model.WebUrl);
                }
                else
                {
                    this.ShowViewModel<NotificationDetailsViewModel>(new NotificationDetailsBundle(viewModel.Model.Id, NavigationType.DoublePush));
                }
            }
        }

        private IAdFoxViewModel SetupItem(Notification model)
        {
            return new NotificationItemViewModel(model, this._trackItemsAppearance);

        }

        #region Interface Implementation

        #region RefreshViewModel

        /// <summary>
        /// A pull-to-refresh reloads the first page, with the reloading flag set.
        /// </summary>
        protected override Task ReloadContent()
        {
            return LoadItems(true);
        }

        protected override Task LoadMoreContent()
        {
            // The work runs on the thread pool and does nothing once CanLoadMore is false. It uses
            // the token current at that moment, so a later full load cancels it.
            return Task.Run(async () =>
            {
                if (CanLoadMore == true)
                {
                    try
                    {
                        var notifications = await _dataProvider(_offset, COUNT, OnUnbindCTS.Token);
                        if (notifications.IsNullOrEmpty() == false)
                        {
                            CanLoadMore = (notifications.Count >= COUNT);

                            var items = notifications.Select(SetupItem).ToList();

                            InvokeOnMainThread(() =>
                            {
                                Items.AddRange(items);
                                _offset += notifications.Count;
                            }, true);
                        }
                        else
                        {
                            // A missing or empty page stops any further load-more calls.
                            CanLoadMore = false;
                        }
                    }
                    catch (ConnectionException cex)
                    {
                        OnConnectionException(cex);
                    }
                    catch (Exception ex)
                    {
                        OnException(ex);
                    }
                }
            });
        }

        #endregion

        public override void Start()
        {
            base.Start();
            // The first page is loaded in the background when the list starts.
            Task.Run(() =>
            {
                return LoadItems();
            });
        }

        #endregion
    }
}
