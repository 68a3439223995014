/*
 * Builds the app's side menu as a list of row groups and sends each tapped row to a screen or a
 * web page. Start fills the groups on the main thread through SetupItems, reorders them for match
 * day through CheckInGameMatch, subscribes to messenger events and restores a saved session. The
 * session service's signed-in state drives the header row and the "my purchases" group, and that
 * group is rebuilt in place whenever a user-changed message arrives. Email or phone codes stored
 * in settings finish registration: the account is activated, a session is started and cached API
 * data is cleared. ViewDestroy cancels the running availability check and drops the user-change
 * subscription.
 */
using WellaNor.Base.Core.Models.Analytics;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ConnectionBase.Exceptions;
using ConnectionBase.Services;
using Xamarin.Essentials;
using Meldabex.API;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.API.Services.ApiCache;
using Meldabex.Core.Helpers;
using Meldabex.Core.Messages;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources;
using Meldabex.Core.Resources.Cabinet;
using Meldabex.Core.Resources.Global;
using Meldabex.Core.Resources.Menu;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Auth;
using Meldabex.Core.ViewModels.Cabinet;
using Meldabex.Core.ViewModels.Club;
using Meldabex.Core.ViewModels.Contacts;
using Meldabex.Core.ViewModels.Main;
using Meldabex.Core.ViewModels.Matches;
using Meldabex.Core.ViewModels.Menu.Items;
using Meldabex.Core.ViewModels.Menu.Models;
using Meldabex.Core.ViewModels.News;
using Meldabex.Core.ViewModels.OnMatch;
using Meldabex.Core.ViewModels.PhotoNews;
using Meldabex.Core.ViewModels.StadiumServices;
using Meldabex.Core.ViewModels.Tables;
using Meldabex.Core.ViewModels.Team;
using Meldabex.Core.ViewModels.VideoNews;
using Meldabex.Core.ViewModels.Web;
using Timer = System.Threading.Timer;

namespace Meldabex.Core.ViewModels.Menu
{
    /// <summary>
    /// Page view model for the menu. Items is the bound list of groups, and each row's MenuItemType
    /// decides what OnItemSelected opens.
    /// </summary>
    public class MenuViewModel : BasePageViewModel
    {
        /// <summary>
        /// Last non-empty deeplink received by OnShowPopupButton. It is read only when the
        /// overscreen notification is clicked, so a newer message replaces the target before the
        /// click.
        /// </summary>
        private string _popupDeeplink;

        /// <summary>
        /// Re-entry guard for GetVerificationCodeAndFinishRegistration. It is set only when an
        /// activation call is about to start and is cleared in that method's finally block.
        /// </summary>
        private bool _verificationRunning;

        /// <summary>
        /// Ten-minute timer created by StartOnTheMatchCheckingTimer. It is null while stopped.
        /// </summary>
        private Timer _onMatchTimer;

        /// <summary>
        /// Source for the availability check in progress. Each new check cancels the previous one,
        /// and ViewDestroy cancels it and sets it to null.
        /// </summary>
        private CancellationTokenSource _tokentCheckMatchAvailability;

        /// <summary>
        /// Subscription tokens from Start. The MvvmCross messenger keeps a handler only while its
        /// token is referenced, so these fields keep the handlers alive; only the user-change token
        /// is unsubscribed explicitly.
        /// </summary>
        private MvxSubscriptionToken _activateCodeRecievedToken;
        private MvxSubscriptionToken _userChangedToken;
        private MvxSubscriptionToken _showPopupButtonToken;
        private MvxSubscriptionToken _photoToken;
        private MvxSubscriptionToken _onMatchToken;
        private MvxSubscriptionToken _clearCacheToken;

        private CancellationTokenSource _notificationsCountCancellationTokenSource;

        /// <summary>
        /// Group instances kept so that ReplaceMyPurchasesGroup can find their current positions in
        /// Items by reference.
        /// </summary>
        private MenuGroupItemVM _searchGroup;
        private MenuGroupItemVM _myPurchasesGroup;

        #region ICommands

        private ICommand _selectionChangedCommand;
        /// <summary>
        /// Created on first use. The view passes the tapped MenuItemVM, and OnItemSelected
        /// highlights it and navigates by its Type.
        /// </summary>
        public ICommand SelectionChangedCommand => _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand<MenuItemVM>(OnItemSelected));

        private ICommand _contactsCommand;
        public ICommand ContactsCommand => _contactsCommand ?? (_contactsCommand = new MvxCommand(() => ShowViewModel<ContactsViewModel>()));

        private ICommand _discountCommand;
        /// <summary>
        /// Opens the discount card page with ClearAndPush, using the plain DsUrl without the
        /// tracking query that OpenDsUrl appends.
        /// </summary>
        public ICommand DiscountCommand => _discountCommand ?? (_discountCommand = new MvxCommand(() => ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.ClearAndPush, ApiSettings.DsUrl, MenuResources.DiscountCard))));

        private ICommand _additionalCommand;
        public ICommand AdditionalCommand => _additionalCommand ?? (_additionalCommand = new MvxCommand(() =>
        {
        }));

        private ICommand _authCommand;
        /// <summary>
        /// Tap on the header row; OnAuthExecute routes it by UserItem.Type.
        /// </summary>
        public ICommand AuthCommand => _authCommand ?? (_authCommand = new MvxCommand(OnAuthExecute));

        #endregion

        #region Binding Props

        private UserMenuItemVM _userItem;
        /// <summary>
        /// Header row. SetupItems replaces it, but UpdateUserInfo only changes its properties, so
        /// this setter's change notification fires only on replacement.
        /// </summary>
        public UserMenuItemVM UserItem
        {
            get => _userItem;
            set
            {
                _userItem = value;
                RaisePropertyChanged(() => UserItem);
            }
        }

        private MvxObservableCollection<MenuGroupItemVM> _items;
        /// <summary>
        /// Row changes inside Items rely on MvxObservableCollection's own collection notifications;
        /// this setter notifies only when the whole collection is swapped.
        /// </summary>
        public MvxObservableCollection<MenuGroupItemVM> Items
        {
            get => _items;
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        #endregion

        #region Props

        protected ISessionService SessionService { get; }

        protected IAuthService AuthService { get; }
        protected IOnMatchService OnMatchService { get; }
        protected IOverscreenNotificationService OverscreenNotificationService { get; }
        protected IUserService UserService { get; }

        protected IMatchesService MatchesService { get; }

        protected ISearchService SearchService { get; }

        protected IMenuService MenuService { get; }

        #endregion

        /// <summary>
        /// Sets the analytics names used for screen tracking and stores the services. Items is
        /// non-null from here on, so later methods can add to it without a null check.
        /// </summary>
        public MenuViewModel(ISessionService sessionService,
                             IAuthService authService,
                             IOnMatchService onMatchService,
                             IOverscreenNotificationService overscreenNotificationService,
                             IUserService userService,
                             IMatchesService matchesService,
                             ISearchService searchService,
                             IMenuService menuService)
        {
            TrackInAnalytics = true;
            AnalyticsName = "Меню приложения \\ Меню приложения";
            AnalyticsClass = "Меню приложения";

            SessionService = sessionService;
            AuthService = authService;
            OnMatchService = onMatchService;
            OverscreenNotificationService = overscreenNotificationService;
            UserService = userService;
            MatchesService = matchesService;
            SearchService = searchService;
            MenuService = menuService;

            Items = new MvxObservableCollection<MenuGroupItemVM>();

            ViewModelTitle = MeldabexResources.Menu;
        }

        /// <summary>
        /// Builds the menu in a fixed group order: optional search, optional "my purchases", then
        /// purchases, to-match, media, club and an untitled settings group. The order matters
        /// later: ReplaceMyPurchasesGroup inserts right after the search group, and SortMenuItems
        /// swaps the purchases and to-match groups. Start runs it on the main thread.
        /// </summary>
        private async Task SetupItems()
        {
            var isRu = AppSettings.SettingsCulture.IsRussianLanguage();

            // The header starts as a sign-in row; UpdateUserInfo switches it once the session
            // state is known.
            UserItem = new UserMenuItemVM
            {
                Title = MenuResources.SignIn,
                Type = MenuItemType.SignIn
            };

            // The search group appears only when the search service returns at least one option;
            // any failure hides it.
            if (await CanShowSearch())
            {
                Items.Add(_searchGroup =
                          new MenuGroupItemVM
                          {
                              Title = string.Empty,
                              Items = new List<MenuItemVM>
                              {
                                  new MenuSearchItemVM
                                  {
                                      Type = MenuItemType.Search
                                  }
                              }
                          });
            }

            // The group is built and kept in a field even when empty, so that a later rebuild
            // reuses this same instance; it joins Items only when it has rows.
            _myPurchasesGroup = await GetMyPurchasesGroup();
            if (_myPurchasesGroup?.HasItems ?? false)
            {
                Items.Add(_myPurchasesGroup);
            }

            // Group titles come from the resource strings, and SortMenuItems finds groups by
            // comparing against these same strings, so changing a title here changes what it
            // matches.
            Items.AddRange(new List<MenuGroupItemVM>
            {
                new MenuGroupItemVM
                {
                    Title = MenuResources.Purchases,
                    Items = new List<MenuItemVM>
                    {
                        new MenuItemVM
                        {
                            Title = MenuResources.Tickets,
                            Type = MenuItemType.Tickets
                        },
                        new MenuItemVM
                        {
                            Title = MenuResources.Shop,
                            Type = MenuItemType.Shop
                        }
                    }
                },
                new MenuGroupItemVM
                {
                    Title = MenuResources.ToMatch,
                    Items = new List<MenuItemVM>
                    {
                        new MenuItemVM
                        {
                            Title = MenuResources.HowToGet,
                            Type = MenuItemType.HowToGet
                        },
                        new MenuItemVM
                        {
                            Title = MenuResources.EnterToArena,
                            Type = MenuItemType.EnterToArena
                        },
                        new MenuItemVM
                        {
                            Title = MenuResources.FanPromenade,
                            Type = MenuItemType.FanPromenade
                        },
                        new MenuItemVM
                        {
                            Title = MenuResources.StadiumScreen,
                            Type = MenuItemType.StadiumScreen
                        },
                        new MenuItemVM
                        {
                            Title = MenuResources.MerchandiseDelivery,
                            Type = MenuItemType.MerchandiseDelivery
                        },
                        new MenuItemVM
                        {
                            Title = MenuResources.FAQ,
                            Type = MenuItemType.FAQ
                        },
                        new MenuItemVM
                        {
                            Title = "Winline",
                            Type = MenuItemType.Winline
                        }
                    }
                },
                new MenuGroupItemVM
                {
                    Title = MenuResources.Media,
                    Items = new List<MenuItemVM>
                    {
                        new MenuItemVM
                        {
                            Title = MenuResources.Photos,
                            Type = MenuItemType.Photos
                        }
                    }
                },
                new MenuGroupItemVM
                {
                    Title = MenuResources.Club,
                    Items = new List<MenuItemVM>
                    {
                        new MenuItemVM
                        {
                            Title = MenuResources.Team,
                            Type = MenuItemType.Team
                        },
                        new MenuItemVM
                        {
                            Title = MenuResources.AboutClub,
                            Type = MenuItemType.Club
                        },
                        new MenuItemVM
                        {
                            Title = MenuResources.Career,
                            Type = MenuItemType.Career
                        },
                        new MenuItemVM
                        {
                            Title = MenuResources.Contacts,
                            Type = MenuItemType.Contacts
                        }
                    }
                },
                new MenuGroupItemVM
                {
                    Title = string.Empty,
                    Items = new List<MenuItemVM>
                    {
                        new MenuItemVM
                        {
                            Title = CabinetResources.Settings,
                            Type = MenuItemType.Settings
                        },
                    }
                }
            });

            // For any culture other than Russian, every row of type Career or Podcasts is removed
            // from every group. RemoveAll edits each group's list directly.
            if (!isRu)
            {
                foreach (var itemGroup in Items)
                {
                    itemGroup.Items.RemoveAll(x => x.Type == MenuItemType.Podcasts);
                    itemGroup.Items.RemoveAll(x => x.Type == MenuItemType.Career);
                }
            }

            // Selects the first row of type Main found in any group; HighlightItem ignores null,
            // so without such a row the selection stays as it was.
            HighlightItem(Items?.SelectMany(t => t.Items)?.FirstOrDefault(t => t.Type == MenuItemType.Main));
        }

        /// <summary>
        /// True only for a non-null, non-empty option list. Exceptions count as false, so a failing
        /// search request never stops the menu from being built.
        /// </summary>
        private async Task<bool> CanShowSearch()
        {
            try
            {
                var searchOptions = await SearchService.GetSearchOptions();
                return searchOptions != null && searchOptions.Count > 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the contents of the existing purchases group, takes it out of its current
        /// position and puts it back right after the search group (or at the top when there is
        /// none) if it now has rows. Example: Items = [search, myPurchases, purchases, …]; after
        /// sign-out, with the club card unavailable, the group empties, is removed at index 1 and
        /// is not re-added; after sign-in it returns at index 1.
        /// </summary>
        private async Task ReplaceMyPurchasesGroup()
        {
            // Until SetupItems has filled Items there is nothing to reposition.
            if (Items.IsNullOrEmpty()) return;
            // Passing the current instance makes GetMyPurchasesGroup reuse it, which is what lets
            // IndexOf locate it below.
            _myPurchasesGroup = await GetMyPurchasesGroup(_myPurchasesGroup);

            var shouldShow = _myPurchasesGroup?.HasItems == true;

            // The index is -1 while the group is hidden, and then nothing is removed.
            var originalIndex = Items.IndexOf(_myPurchasesGroup);

            if (originalIndex >= 0)
                Items.RemoveAt(originalIndex);

            if (shouldShow)
            {
                // With no search group in Items the index is -1, and the purchases group goes to
                // position 0.
                var searchIndex = Items.IndexOf(_searchGroup);
                int groupIndex;
                if (searchIndex < 0)
                    groupIndex = 0;
                else groupIndex = searchIndex + 1;

                Items.Insert(groupIndex, _myPurchasesGroup);
            }
        }

        /// <summary>
        /// Adds "my tickets" only while the session is alive, and "club card" only when the menu
        /// service reports it available (false on any error). When an original group is given, its
        /// row list is replaced and the same instance is returned; otherwise a new titled group is
        /// created.
        /// </summary>
        private async Task<MenuGroupItemVM> GetMyPurchasesGroup(MenuGroupItemVM original = null)
        {
            var groupItems = new List<MenuItemVM>();
            if (SessionService.Alive)
            {
                groupItems.Add(new MenuItemVM {Title = MenuResources.MyTickets,
                                               Type = MenuItemType.MyTickets});
            }
            if (await IsClubCardAvailable())
            {
                groupItems.Add(new MenuItemVM {Title = MenuResources.ClubCard,
                                               Type = MenuItemType.ClubCard});
            }
            
            if (original != null)
            {
                original.Items = groupItems;
                return original;
            }
            
            return new MenuGroupItemVM
            {
                Title = MenuResources.MyPurchases,
                Items = groupItems
            };
        }

        /// <summary>
        /// Declared async void because the MvxCommand takes a plain action. The row is highlighted
        /// before navigation, and the switch on Type picks the destination; for MyTickets, errors
        /// are handled inside IsUserHaveTickets.
        /// </summary>
        private async void OnItemSelected(MenuItemVM item)
        {
            // The Tickets row is not highlighted; it opens a web page from a background task
            // instead.
            if (item.Type != MenuItemType.Tickets)
            {
                HighlightItem(item);
            }

            // Read once and used to choose between the Russian and English URLs below.
            bool isRu = AppSettings.SettingsCulture.IsRussianLanguage();

            switch (item.Type)
            {
                case MenuItemType.SignIn:
                    ShowViewModel<AuthV2ViewModel>(new BaseBundle(NavigationType.Push));
                    break;
                case MenuItemType.OnTheMatch:
                    ShowViewModel<OnMatchViewModel>(new BaseBundle(NavigationType.Push));
                    break;

                case MenuItemType.User:
                    Mvx.IoCProvider.Resolve<IYandexMetricaService>().TrackEvent("view_LK");
                    ShowViewModel<CabinetV2ViewModel>(new BaseBundle(NavigationType.Push));
                    break;

                case MenuItemType.Main:
                    ShowViewModel<MainViewModel>(new BaseBundle(NavigationType.ClearAndPush));
                    break;

                case MenuItemType.Tickets:
                    Mvx.IoCProvider.Resolve<IYandexMetricaService>().TrackEvent("click_tickets");

                    AnalyticsNotifyingService.NotifyScreen("Билеты", ScreenState.Opened);
                    // Task.Run returns at once. OpenTicketsWeb runs on the thread pool and uses
                    // Loading to ignore repeated taps while the URL is fetched.
                    Task.Run(OpenTicketsWeb);

                    break;
                case MenuItemType.Shop:
                    Mvx.IoCProvider.Resolve<IYandexMetricaService>().TrackEvent("click_shop");
                    // Same pattern as tickets: the shop URL may need a one-time token, so it is
                    // built off the UI thread.
                    Task.Run(OpenShopWeb);
                    break;
                case MenuItemType.Matches:
                    ShowViewModel<MatchesViewModel>(new BaseBundle(NavigationType.Push));
                    break;
                case MenuItemType.News:
                    ShowViewModel<NewsViewModel>(new BaseBundle(NavigationType.Push));
                    break;
                case MenuItemType.Team:
                    ShowViewModel<TeamViewModel>(new BaseBundle(NavigationType.Push));
                    break;

                case MenuItemType.Photos:
                    ShowViewModel<PhotoNewsViewModel>(new BaseBundle(NavigationType.Push));
                    break;
                case MenuItemType.Podcasts:
                    ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push, ApiSettings.PodcastsNewsUrl, MenuResources.Podcasts));
                    break;
                case MenuItemType.MeldabexTV:
                    ShowViewModel<VideoNewsViewModel>(new BaseBundle(NavigationType.Push));
                    break;
                case MenuItemType.Tables:
                    ShowViewModel<TablesViewModel>(new BaseBundle(NavigationType.Push));
                    break;
                case MenuItemType.Club:
                    ShowViewModel<ClubViewModel>(new BaseBundle(NavigationType.Push));
                    break;

                case MenuItemType.HowToGet:
                    ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push,
                                                                        isRu
                                                                            ? ApiSettings.HowToGetUrl
                                                                            : ApiSettings.HowToGetUrlEn,
                                                                        MenuResources.HowToGet));
                    break;
                case MenuItemType.EnterToArena:
                    ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push,
                                                                        isRu
                                                                            ? ApiSettings.EnterToArenaRu
                                                                            : ApiSettings.EnterToArenaEn,
                                                                        MenuResources.EnterToArena));
                    break;
                case MenuItemType.FanPromenade:
                    ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push,
                                                                        ApiSettings.FanPromenadeUrl,
                                                                        MenuResources.FanPromenade));
                    break;
                case MenuItemType.FoodDelivery:
                    Mvx.IoCProvider.Resolve<IYandexMetricaService>().TrackEvent("click_food_for_seat");
                    ShowViewModel<StadiumServicesViewModel>(new StadiumServiceBundle(NavigationType.Push, "1"));
                    break;
                case MenuItemType.MerchandiseDelivery:
                    Mvx.IoCProvider.Resolve<IYandexMetricaService>().TrackEvent("click_goods_for_seat");
                    ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push,
                                                                        ApiSettings.StadiumShopUrl,
                                                                        MenuResources.MerchandiseDelivery));
                    break;
                case MenuItemType.FAQ:
                    ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push,
                                                                        isRu
                                                                            ? ApiSettings.FAQUrl
                                                                            : ApiSettings.FAQUrlEn,
                                                                        MenuResources.FAQ));
                    break;
                case MenuItemType.DiscountCard:
                    // Runs OpenDsUrl, which appends tracking parameters based on platform and
                    // language.
                    Task.Run(OpenDsUrl);
                    break;
                case MenuItemType.Settings:
                    ShowViewModel<SettingsV2ViewModel>(new BaseBundle(NavigationType.Push));
                    break;
                case MenuItemType.Contacts:
                    ShowViewModel<ContactsViewModel>(new BaseBundle(NavigationType.Push));
                    break;
                case MenuItemType.StadiumScreen:
                    ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push,
                                                                        ApiSettings.StadiunScreenUrl,
                                                                        MenuResources.StadiumScreen));
                    break;
                case MenuItemType.Career:
                    ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push,
                                                                        ApiSettings.Career,
                                                                        MenuResources.Career));
                    break;
                case MenuItemType.Winline:
                    // Opens the external page in the system browser on the main thread without
                    // awaiting it, then sends a tap event whose OS and language values come from
                    // the device platform and the settings culture.
                    InvokeOnMainThread(() => Browser.OpenAsync("https://club.example/winline_app/"));
                    var tap = IsCurrentIos() ? "tap_button_ios" : "tap_button_android";
                    var language = AppSettings.SettingsCulture.IsRussianLanguage()
                                       ? "tap_button_rus"
                                       : "tap_button_eng";

                    FirebaseAnalytics.SendEvent("tap_button", new Dictionary<string, string>
                    {
                        { "event_name", "tap_button" },
                        { "tap_button_type_app", "tap_button_winline" },
                        { "tap_button_os", tap },
                        { "tap_button_language", language }
                    });
                    break;
                case MenuItemType.MyTickets:
                    // Users the user service reports as having tickets get the upcoming-events
                    // segment; everyone else, including any case where the check fails, gets the
                    // football tickets segment.
                    string ticketsSegment;
                    if (await IsUserHaveTickets())
                    {
                        ticketsSegment = ApiSettings.UpcomingEvents;
                    }
                    else
                    {
                        ticketsSegment = ApiSettings.TicketsFootball;
                    }
                    ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push,
                                                                        ApiSettings.ProfileHost, MenuResources.MyTickets, true, ticketsSegment));
                    break;
                case MenuItemType.ClubCard:
                    // The club card page needs a session, so signed-out users are sent to sign-in
                    // instead.
                    if (!SessionService.Alive)
                    {
                        ShowViewModel<AuthV2ViewModel>(new BaseBundle(NavigationType.Push));
                        break;
                    }
                    ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push,
                                                                        ApiSettings.ProfileHost,
                                                                        MenuResources.ClubCard, true,
                                                                        ApiSettings.LoyaltyProgram));
                    break;
            }
        }

        /// <summary>
        /// Returns the service's HasTickets flag. Connection and other exceptions go to the base
        /// handlers and give false.
        /// </summary>
        private async Task<bool> IsUserHaveTickets()
        {
            try
            {
                var hasTicketsByUser = await UserService.GetUserHasTickets();
                return hasTicketsByUser.HasTickets;
            }
            catch (ConnectionException ce)
            {
                OnConnectionException(ce);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            return false;
        }

        /// <summary>
        /// Same pattern: the service's Available flag, or false after any reported exception.
        /// </summary>
        private async Task<bool> IsClubCardAvailable()
        {
            try
            {
                var clubCard = await MenuService.GetClubCardAvailability();
                return clubCard.Available;
            }
            catch (ConnectionException ce)
            {
                OnConnectionException(ce);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            return false;
        }

        /// <summary>
        /// Mirrors the SignIn and User cases of OnItemSelected for the header row; any other Type
        /// does nothing.
        /// </summary>
        private void OnAuthExecute()
        {
            switch (UserItem.Type)
            {
                case MenuItemType.SignIn:
                    ShowViewModel<AuthV2ViewModel>(new BaseBundle(NavigationType.Push));
                    break;
                case MenuItemType.User:
                    Mvx.IoCProvider.Resolve<IYandexMetricaService>().TrackEvent("view_LK");
                    ShowViewModel<CabinetV2ViewModel>(new BaseBundle(NavigationType.Push));
                    break;
            }
        }

        /// <summary>
        /// Clears Selected on every row of every group and then sets it on the given row, so at
        /// most one row is selected at a time. Null leaves the current selection untouched.
        /// </summary>
        private void HighlightItem(MenuItemVM item)
        {
            if (item == null)
            {
                return;
            }

            Items?.SelectMany(t => t.Items)?.ForEach(t => { t.Selected = false; });

            item.Selected = true;
        }

        /// <summary>
        /// Restores the session from the token saved in settings. Errors go to the base handlers
        /// and are not rethrown, so Start still goes on to load merged orders.
        /// </summary>
        private async Task StartSession(CancellationToken token)
        {
            try
            {
                await SessionService.StartByToken(AppSettings.Token, token);
            }
            catch (ConnectionException ce)
            {
                OnConnectionException(ce);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        /// <summary>
        /// Runs on the thread pool. It resends the push token, rebuilds the purchases group on the
        /// main thread, handles sign-out (removes the notifications row, clears the API cache,
        /// opens sign-in) and finally refreshes the header. The header refresh comes last so it
        /// reads the same session state the group rebuild used.
        /// </summary>
        private void OnUserChangedMessage(UserChangedMessage msg)
        {
            Task.Run(async () =>
            {
                // The push token is resent before any menu changes are made.
                await Mvx.IoCProvider.Resolve<IPushNotificationsService>().ResendToken();
                await InvokeOnMainThreadAsync(ReplaceMyPurchasesGroup);

                if (!SessionService.Alive)
                {
                    var notificationsItem = Items.SelectMany(t => t.Items)
                                                 .FirstOrDefault(x => x.Type == MenuItemType.Notifications);
                    if (notificationsItem != null)
                    {
                        InvokeOnMainThread(() =>
                        {
                            (Items.SelectMany(t => t.Items) as ICollection<MenuItemVM>)
                                 .Remove(notificationsItem);
                        });
                    }
                    // Null is passed because OnClearCacheMessage never reads its argument.
                    OnClearCacheMessage(null);
                    ShowViewModel<AuthV2ViewModel>(new BaseBundle(NavigationType.Push));
                }

                UpdateUserInfo();
            });
        }

        /// <summary>
        /// Captures the current header row before dispatching, so a later replacement of UserItem
        /// does not redirect the update. Signed in, the title is "Name Surname" trimmed (for
        /// example Name "X", Surname "" gives "X"); both parts empty falls back to Email. Signed
        /// out gives the sign-in text, type SignIn and a null photo. Signed in without a photo
        /// gives an empty string rather than null.
        /// </summary>
        private void UpdateUserInfo()
        {
            var userItem = UserItem;
            if (userItem == null)
            {
                return;
            }

            InvokeOnMainThread(() =>
            {
                userItem.Title = SessionService.Alive ? (SessionService.UserV2.Name + " " + SessionService.UserV2.Surname).Trim() : MenuResources.SignIn;

                if (SessionService.Alive && string.IsNullOrEmpty(userItem.Title))
                {
                    userItem.Title = SessionService.UserV2.Email;
                }

                userItem.Type = SessionService.Alive ? MenuItemType.User : MenuItemType.SignIn;

                userItem.PhotoUrl = SessionService.Alive ? SessionService.UserV2.PhotoUrl ?? string.Empty : null;
            });
        }

        /// <summary>
        /// Hides the overlay, then navigates once the deeplink service is registered. MvvmCross
        /// runs the callback immediately when the service is already registered, and _popupDeeplink
        /// is read at that moment.
        /// </summary>
        private void OverscreenNotificationServiceOnClick(object sender, EventArgs e)
        {
            OverscreenNotificationService.Hide();

            Mvx.CallbackWhenRegistered<IDeeplinkNavigationVmService>(service =>
            {
                service.NavigateTo(_popupDeeplink);
            });
        }

        /// <summary>
        /// Messages with an empty deeplink are ignored. Otherwise the link is stored before the
        /// overlay is shown on the main thread, so a click always finds it.
        /// </summary>
        private void OnShowPopupButton(MenuShowPopupButtonMessage msg)
        {
            if (!msg.Deeplink.IsNullOrEmpty())
            {
                _popupDeeplink = msg.Deeplink;

                InvokeOnMainThread(OverscreenNotificationService.Show);
            }
        }

        /// <summary>
        /// Async void because it is a messenger handler. It reloads the user profile after a photo
        /// change, and errors go to the base handlers.
        /// </summary>
        private async void OnUserPhotoChanged(PhotoChangedMessage msg)
        {
            try
            {
                await SessionService.LoadUserV2(CancellationToken.None);
            }
            catch (ConnectionException ce)
            {
                OnConnectionException(ce);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        /// <summary>
        /// Contains no await, so it completes synchronously on the pool thread that Task.Run gives
        /// it. Example: an Android device with English culture gives the suffix "_eng" and yields
        /// DsUrl +
        /// "/?utm_source=android_app&amp;utm_medium=fcz_app_android_eng&amp;utm_campaign=fcz_app_mobile_android_ds_eng&amp;utm_content=fczapp_menu".
        /// For Russian the suffix is empty.
        /// </summary>
        private async Task OpenDsUrl()
        {
            string isRu = AppSettings.SettingsCulture.IsRussianLanguage()
                ? string.Empty
                : "_eng";

            var platformType = Mvx.IoCProvider.Resolve<IDeviceService>().Platform;

            // Any platform other than Android phone or tablet is labelled "ios".
            string osName = (platformType == PlatformType.DroidPhone ||
                             platformType == PlatformType.DroidTablet) ? "android" : "ios";

            string url = ApiSettings.DsUrl + $"/?utm_source={osName}_app&utm_medium=fcz_app_{osName}{isRu}&" +
                         $"utm_campaign=fcz_app_mobile_{osName}_ds{isRu}&" +
                         $"utm_content=fczapp_menu";

            ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push,
                                                                         url,
                                                                         MenuResources.DiscountCard));
        }

        /// <summary>
        /// Loading both shows progress and blocks a second run while one is in progress. A timeout
        /// shows a retry alert only if this page is active; other connection errors and general
        /// exceptions go to the base handlers. The finally block always clears Loading.
        /// </summary>
        private async Task OpenTicketsWeb()
        {
            if (Loading)
            {
                return;
            }

            Loading = true;
            try
            {
                string url = await TicketsHelper.GetTicketsUrl();

                var title = MenuResources.Tickets.ToUpper();
                ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push,
                                                                    url,
                                                                    title));
            }
            catch (ConnectionException ce)
            {
                if (ce.Result?.ResponseCode == System.Net.HttpStatusCode.RequestTimeout)
                {
                    if (IsActive)
                    {
                        UserDialogs.Alert(GlobalResources.ErrorWithRepeat);
                    }
                }
                else
                {
                    OnConnectionException(ce);
                }
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Guests open the shop with an empty token and never touch Loading. Signed-in users trade
        /// the session token for a one-time token, and a null result becomes an empty string.
        /// Loading is reset after the catch blocks.
        /// </summary>
        private async Task OpenShopWeb()
        {
            if (!SessionService.Alive)
            {
                OpenShopWithToken(string.Empty);
                return;
            }

            if (Loading)
            {
                return;
            }

            Loading = true;

            try
            {
                var ott = await AuthService.GetOneTimeToken(SessionService.Token, CancellationToken.None);
                OpenShopWithToken(ott ?? string.Empty);
            }
            catch (ConnectionException ce)
            {
                if (ce.Result?.ResponseCode == System.Net.HttpStatusCode.RequestTimeout)
                {
                    if (IsActive)
                    {
                        UserDialogs.Alert(GlobalResources.ErrorWithRepeat);
                    }
                }
                else
                {
                    OnConnectionException(ce);
                }
            }
            catch (Exception e)
            {
                OnException(e);
            }

            Loading = false;
        }

        /// <summary>
        /// Builds the shop URL from ApiSettings.ShopUrlFormat with the token and the "ru" or "eng"
        /// language code, and titles the page with the upper-cased shop name.
        /// </summary>
        private void OpenShopWithToken(string ott)
        {
            var language = AppSettings.SettingsCulture.IsRussianLanguage() ? "ru" : "eng";
            var title = MenuResources.Shop.ToUpper();

            ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push,
                                                                ApiSettings.ShopUrlFormat(ott, language),
                                                                title));
        }

        /// <summary>
        /// Moves the work off the messenger thread; a second message during a run is ignored
        /// through _verificationRunning.
        /// </summary>
        private void OnActivationNeeded(ActivationNeededMessage obj)
        {
            Task.Run(GetVerificationCodeAndFinishRegistration);
        }

        /// <summary>
        /// A stored email code is used before a phone code; when neither is stored, only Loading is
        /// toggled. Both activation calls use OnUnbindCTS, so unbinding the view model cancels
        /// them. _verificationRunning is set inside the branches and cleared in finally.
        /// </summary>
        private async Task GetVerificationCodeAndFinishRegistration()
        {
            if (_verificationRunning)
            {
                return;
            }

            Loading = true;
            try
            {
                string token;
                if (!AppSettings.EmailCode.IsNullOrEmtpy())
                {
                    _verificationRunning = true;
                    token = await AuthService.ActivateEmail(AppSettings.EmailCode, AppSettings.Email, OnUnbindCTS.Token);
                    await SaveTokenAndNavigateNext(token);
                }
                else if (!AppSettings.PhoneCode.IsNullOrEmtpy())
                {
                    _verificationRunning = true;
                    token = await AuthService.ActivatePhone(AppSettings.PhoneCode, AppSettings.Phone, OnUnbindCTS.Token);
                    await SaveTokenAndNavigateNext(token);
                }
            }
            catch (ConnectionException ce)
            {
                OnConnectionException(ce);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
            finally
            {
                Loading = false;
                _verificationRunning = false;
            }
        }

        /// <summary>
        /// The stored contact and codes are cleared before the session starts, so a failed session
        /// start is not retried by Start on the next launch. On success it shows the main screen on
        /// the main thread, runs the match check and clears the API cache. On failure it throws,
        /// and the caller's general handler reports it.
        /// </summary>
        private async Task SaveTokenAndNavigateNext(string authToken)
        {
            AppSettings.Email = string.Empty;
            AppSettings.EmailCode = string.Empty;
            AppSettings.Phone = string.Empty;
            AppSettings.PhoneCode = string.Empty;

            var session = await SessionService.StartByToken(authToken, OnUnbindCTS.Token);
            if (session)
            {
                InvokeOnMainThread(() =>
                {
                    ShowViewModel<MainViewModel>();
                });
                await CheckUserOnTheMatch();

                OnClearCacheMessage(null);
            }
            else
            {
                throw new Exception("Non succeeded session start by token");
            }
        }

        private async Task CheckUserOnTheMatch()
        {
        }

        /// <summary>
        /// Cancels any earlier check, then asks the on-match service whether stadium services are
        /// available. If they are, guests always get SortMenuItems(true); signed-in users get it
        /// only when their closest match has an Online ticket type.
        /// </summary>
        private async Task CheckInGameMatch()
        {
            try
            {
                _tokentCheckMatchAvailability?.Cancel();
                _tokentCheckMatchAvailability =
                    new CancellationTokenSource();
                // Taken now: ViewDestroy sets the source to null while a check may be running.
                var token = _tokentCheckMatchAvailability.Token;

                var availability = await OnMatchService.CheckMatchAvailability(token);
                if (availability.IsStadiumServicesAvailable)
                {
                    if (!SessionService.Alive)
                    {
                        SortMenuItems(true);
                    }
                    else
                    {
                       var closestMatch =
                            await MatchesService.LoadClosestMatch(token);

                       if (closestMatch?.MatchTicketType == MatchTicketType.Online)
                       {
                           SortMenuItems(true);
                       }
                    }
                }
            }
            catch (ConnectionException ce)
            {
                // A request cancelled when the menu goes away is no failure.
                OnConnectionException(ce);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }
        
        /// <summary>
        /// Finds both groups by title. inGame true keeps Purchases above To-match, and false keeps
        /// To-match above Purchases; the two are swapped only when they are out of that order.
        /// Example: Purchases at 3 and To-match at 2 with inGame true gives 3 &gt; 2, so they swap
        /// to Purchases 2 and To-match 3. The indexer writes raise replace notifications, and the
        /// extra Items notification makes bindings re-read the whole collection.
        /// </summary>
        private void SortMenuItems(bool inGame)
        {
            var inGameIndex = Items.IndexOf(Items.FirstOrDefault(t => t.Title == MenuResources.ToMatch));
            var purchaseIndex = Items.IndexOf(Items.FirstOrDefault(t => t.Title == MenuResources.Purchases));

            if ((inGame && purchaseIndex > inGameIndex) || (!inGame && purchaseIndex < inGameIndex))
            {
                var temp = Items[purchaseIndex];
                Items[purchaseIndex] = Items[inGameIndex];
                Items[inGameIndex] = temp;
            }
            RaisePropertyChanged("Items");
        }

        /// <summary>
        /// The first tick comes after ten minutes and then one every ten minutes; each tick runs
        /// CheckUserOnTheMatch on the thread pool.
        /// </summary>
        private void StartOnTheMatchCheckingTimer()
        {
            _onMatchTimer = new Timer(timer =>
            {
                Task.Run(CheckUserOnTheMatch);
            }, null, TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(10));
        }

        /// <summary>
        /// Disposing stops further ticks, and clearing the field lets a later start create a fresh
        /// timer.
        /// </summary>
        private void StopOnTheMatchCheckingTimer()
        {
            if (_onMatchTimer != null)
            {
                _onMatchTimer.Dispose();
                _onMatchTimer = null;
            }
        }

        /// <summary>
        /// The message argument is unused, which is why internal callers pass null. Failures to
        /// resolve the cache or to clear it go to OnException.
        /// </summary>
        private void OnClearCacheMessage(ClearCacheMessage msg)
        {
            try
            {
                Mvx.IoCProvider.Resolve<IApiCache>().ClearCache();
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        /// <summary>
        /// Only iPhone and iPad count as iOS; this picks the OS label in the external-link tap
        /// event.
        /// </summary>
        private bool IsCurrentIos()
        {
            var platform = Mvx.IoCProvider.Resolve<IDeviceService>().Platform;
            return platform == PlatformType.iPhone || platform == PlatformType.iPad;
        }

        /// <summary>
        /// Parameters are ignored; the menu always opens with ClearAndPush.
        /// </summary>
        protected override void InitFromBundle(IMvxBundle parameters)
        {
            VmNavigationType = NavigationType.ClearAndPush;
        }

        /// <summary>
        /// SetupItems runs first because both the match-day sort and the user-change handler work
        /// on existing groups. The session restore finishes before merged orders are loaded. The
        /// other subscriptions and the overlay click handler are attached synchronously, before the
        /// background work ends.
        /// </summary>
        public override void Start()
        {
            base.Start();

            // The token is captured up front and passed to the session restore inside the
            // background task.
            var token = OnUnbindCTS.Token;
            Task.Run(async () =>
            {
                await InvokeOnMainThreadAsync(SetupItems);
                // The match-day order sorts the rows built above.
                _ = CheckInGameMatch();
                // Subscribed only after the menu is built, so a user change before that point is
                // not seen by this page.
                _userChangedToken = Messenger.Subscribe<UserChangedMessage>(OnUserChangedMessage);
                if (!AppSettings.Token.IsNullOrEmtpy())
                {
                    await StartSession(token);
                    await UserService.GetMergedOrders(OnUnbindCTS);
                }
            });

            _showPopupButtonToken = Messenger.Subscribe<MenuShowPopupButtonMessage>(OnShowPopupButton);
            _photoToken = Messenger.Subscribe<PhotoChangedMessage>(OnUserPhotoChanged);
            _onMatchToken = Messenger.Subscribe<CheckOnTheMatchMessage>((msg) =>
            {
                Task.Run(CheckUserOnTheMatch);
            });
            _clearCacheToken = Messenger.Subscribe<ClearCacheMessage>(OnClearCacheMessage);

            OverscreenNotificationService.OnClick += OverscreenNotificationServiceOnClick;

            _activateCodeRecievedToken = Messenger.Subscribe<ActivationNeededMessage>(OnActivationNeeded);

            // A stored email or phone means registration is waiting for a code; the method itself
            // checks which code is present.
            if (!AppSettings.Email.IsNullOrEmtpy() || !AppSettings.Phone.IsNullOrEmtpy())
            {
                Task.Run(GetVerificationCodeAndFinishRegistration);
            }
        }

        /// <summary>
        /// The availability check is cancelled on every view destroy, but the user-change
        /// subscription is dropped only when the view is finishing.
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (_tokentCheckMatchAvailability != null)
            {
                _tokentCheckMatchAvailability.Cancel();
                _tokentCheckMatchAvailability = null;
            }
            if (viewFinishing)
            {
                if (_userChangedToken != null)
                {
                    Messenger.Unsubscribe<UserChangedMessage>(_userChangedToken);
                }
            }
            base.ViewDestroy(viewFinishing);
        }
    }
}
