/*
 * Opens one of two stadium services, chosen by a type name that arrives in the navigation bundle:
 * a food-delivery web page unlocked by a token, or the merchandise shop page. Start runs
 * LoadContent on a worker task. The food-delivery path requires a live session and a loaded user
 * with a phone number, prompting for and saving the number if it is missing. It then checks the
 * number's prefix, requests a token for it and sets Url for the view to bind. The _firstLoad flag
 * and ViewAppeared decide whether a later appearance of the view reruns that flow or closes the
 * screen.
 */
using ConnectionBase.Exceptions;
using MvvmCross;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldabex.API;
using Meldabex.API.Services;
using Meldabex.Core.Attributes;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Global;
using Meldabex.Core.Resources.Menu;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Auth;
using Meldabex.Core.ViewModels.Web;

namespace Meldabex.Core.ViewModels.StadiumServices
{
    [Deeplink("stadium_services")]
    public class StadiumServicesViewModel : BasePageViewModel
    {
        private IStadiumServices _apiService;
        private string _url;
        private List<StadiumServiceItemVm> _items;
        private StadiumServiceType _stadiumServiceType;
        private bool _firstLoad; 

        /// <summary>
        /// Resolved from the container on every access, whereas ApiService is resolved once and
        /// cached.
        /// </summary>
        protected ISessionService SessionService => Mvx.IoCProvider.Resolve<ISessionService>();

        public IStadiumServices ApiService => _apiService ?? (_apiService = Mvx.IoCProvider.Resolve<IStadiumServices>());

        public string Url
        {
            get => _url;
            set => SetProperty(ref _url, value);
        }

        public List<StadiumServiceItemVm> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public StadiumServicesViewModel()
        {
            Items = new List<StadiumServiceItemVm>();

            _stadiumServiceType = StadiumServiceType.None;
        }

        private void InitFromBundle(StadiumServiceBundle bundle)
        {
            VmNavigationType = bundle.NavigationType == NavigationType.Default ? NavigationType.Push : bundle.NavigationType;
            // Enum.TryParse matches member names case-sensitively, and numeric strings also parse.
            // "OrderMerchandise" selects merchandise. An unparsable value leaves None, which
            // LoadContent handles through its default branch.
            if (Enum.TryParse(bundle.StadiumServiceDeeplinkType, out StadiumServiceType stadiumServiceType))
                _stadiumServiceType = stadiumServiceType;
        }

        private async Task LoadContent()
        {
            // None and any unlisted type fall to default, so food delivery is the fallback.
            switch (_stadiumServiceType)
            {
                case StadiumServiceType.SeatServe:
                    await OpenSeatServeWeb(MenuResources.FoodDelivery);
                    break;

                case StadiumServiceType.OrderMerchandise:
                    await OrderMerchandise(MenuResources.MerchandiseDelivery);
                    break;

                default:
                    await OpenSeatServeWeb(MenuResources.FoodDelivery);
                    break;
            }
        }

        private Task OrderMerchandise(string title)
        {
            // Wrapping the synchronous navigation in a Task lets LoadContent await both branches
            // the same way.
            return Task.Run(() =>
            {
                ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push, ApiSettings.StadiumShopUrl, title));
            });
        }

        private async Task OpenSeatServeWeb(string title)
        {
            ViewModelTitle = title.ToUpper();

            // Marks the flow as running, so the next ViewAppeared skips its rerun and only clears
            // the flag.
            _firstLoad = true;

            // Without a session the auth screen is pushed, and Loading is not touched.
            if (!SessionService.Alive)
            {
                ShowViewModel<AuthV2ViewModel>(new BaseBundle(NavigationType.Push));
                return;
            }

            // Stops overlapping runs, for example one from Start and one from ViewAppeared.
            if (Loading)
                return;

            Loading = true;

            try
            {
                // The V2 session loads only UserV2; the phone is on the user of user/data.
                if (SessionService.User == null)
                    await SessionService.LoadUser(OnUnbindCTS.Token);

                var userPhone = SessionService.User.Phone;

                if (string.IsNullOrEmpty(userPhone))
                {
                    // A missing phone triggers a cancellable phone-input prompt; cancelling or
                    // submitting empty text closes the screen.
                    var pResult = await UserDialogs.PromptAsync(new Acr.UserDialogs.PromptConfig
                    {
                        InputType = Acr.UserDialogs.InputType.Phone,
                        OkText = GlobalResources.Done,
                        IsCancellable = true,
                        CancelText = GlobalResources.Cancel,
                        Title = Resources.Cabinet.CabinetResources.EnterPhoneNumber
                    });

                    if (pResult.Ok && !string.IsNullOrEmpty(pResult.Text))
                    {
                        // The entered number is written into the session user and sent with
                        // ChangeUserDataTo. It is used only when that call returns true; otherwise
                        // the screen closes.
                        SessionService.User.Phone = pResult.Text;

                        var result = await SessionService.ChangeUserDataTo(SessionService.User, OnUnbindCTS.Token);

                        if (result)
                            userPhone = pResult.Text;
                        else
                        {
                            Close(this);

                            return;
                        }
                    }
                    else
                    {
                        Close(this);

                        return;
                    }
                }

                // Prefix check only; a failing number closes the screen without requesting a
                // token.
                if (!CheckPhone(userPhone))
                {
                    Close(this);

                    return;
                }

                // The token request carries the phone and the app version from IDeviceService.
                var token = await Mvx.IoCProvider.Resolve<IStadiumServices>().GetSeatServeToken(userPhone, Mvx.IoCProvider.Resolve<IDeviceService>().AppVersion);

                // A token equal to its type's default closes the screen. Otherwise the token and
                // the lower-cased culture name go into the URL, and if SettingsCulture is null the
                // lang value is empty.
                if (token != default)
                    Url = $"https://stadium-food.example/app/#/login/{token}?lang={AppSettings.SettingsCulture?.Name.ToLower()}";
                else
                {
                    Close(this);

                    return;
                }
            }
            catch (ConnectionException connectionException)
            {
                OnConnectionException(connectionException);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            // Reached after the try block completes or after an exception has been passed to its
            // handler.
            Loading = false;
        }

        /// <summary>
        /// Whitespace is removed first, then the start of the number is checked. "+7 900" becomes
        /// "+7900" and passes, "8..." and "7..." also pass, and "9..." fails. Length and the
        /// remaining digits are not checked.
        /// </summary>
        private bool CheckPhone(string phone)
        {
            if (String.IsNullOrEmpty(phone))
                return false;

            phone = System.Text.RegularExpressions.Regex.Replace(phone, @"\s+", string.Empty);

            if (phone.StartsWith("+7", StringComparison.InvariantCulture) || phone.StartsWith("8", StringComparison.InvariantCulture) || phone.StartsWith("7", StringComparison.InvariantCulture))
                return true;

            return false;
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            SaveBundle = new MvxBundle(parameters.Data);
            var startMyTickets = parameters.ReadAs<StadiumServiceBundle>();
            InitFromBundle(startMyTickets);
        }

        public override void Start()
        {
            base.Start();

            // Runs off the calling thread; navigation and dialogs inside LoadContent are issued
            // from a worker task. The flow counts as started now, as the first ViewAppeared may
            // come before the task runs.
            _firstLoad = true;
            Task.Run(LoadContent);
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // On a later appearance, after the flag has been cleared, the food-delivery flow
            // reruns if the session is alive; otherwise the screen closes.
            if (!_firstLoad)
            {
                if (SessionService.Alive)
                {
                    // Runs the flow off the calling thread, the same way Start does.
                    Task.Run(() =>
                    {
                        return OpenSeatServeWeb(MenuResources.FoodDelivery);
                    });
                }
                else
                {
                    Close(this);
                }
            }

            // Cleared on every appearance, so only the appearance right after the flow was marked
            // as running is skipped.
            _firstLoad = false;
        }
    }
}
