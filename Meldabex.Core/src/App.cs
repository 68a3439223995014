/*
 * Sets up the application's dependency container and chooses the first screen. Initialize builds
 * the localization service, applies the saved culture, then registers services as ready instances,
 * lazily built singletons or per-resolve types. It fills a view model lookup service with the
 * deeplink view models before registering it. The start view model depends on
 * AppSettings.HideOnboarding, which the onboarding command sets, so a fresh install shows
 * onboarding and later launches show the main screen.
 */
using System.Globalization;
using Acr.UserDialogs;
using WellaNor.Base.Core.Services.Analytics;
using MvvmCross;
using MvvmCross.ViewModels;
using Meldabex.Core.Managers.Podcasts;
using Meldabex.Core.Resources;
using Meldabex.Core.Resources.Auth;
using Meldabex.Core.Resources.Cabinet;
using Meldabex.Core.Resources.Club;
using Meldabex.Core.Resources.Contacts;
using Meldabex.Core.Resources.Discount;
using Meldabex.Core.Resources.Global;
using Meldabex.Core.Resources.Main;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.Resources.Menu;
using Meldabex.Core.Resources.News;
using Meldabex.Core.Resources.Notifications;
using Meldabex.Core.Resources.OnMatch;
using Meldabex.Core.Resources.Onboarding;
using Meldabex.Core.Resources.PhotoNews;
using Meldabex.Core.Resources.Quiz;
using Meldabex.Core.Resources.Shops;
using Meldabex.Core.Resources.Tables;
using Meldabex.Core.Resources.Team;
using Meldabex.Core.Resources.VideoNews;
using Meldabex.Core.Resources.Widgets;
using Meldabex.Core.Services;
using Meldabex.Core.Services.Analytics;
using Meldabex.Core.Services.Implementation;
using Meldabex.Core.ViewModels.Cabinet.Tickets;
using Meldabex.Core.ViewModels.CurrentMatch;
using Meldabex.Core.ViewModels.Main;
using Meldabex.Core.ViewModels.Matches;
using Meldabex.Core.ViewModels.Matches.Match;
using Meldabex.Core.ViewModels.News.NewsContent;
using Meldabex.Core.ViewModels.Notifications.Details;
using Meldabex.Core.ViewModels.OnMatch;
using Meldabex.Core.ViewModels.Onboarding;
using Meldabex.Core.ViewModels.PhotoNews.PhotoNewsContent;
using Meldabex.Core.ViewModels.Quiz;
using Meldabex.Core.ViewModels.StadiumServices;
using Meldabex.Core.ViewModels.Team.Person;
using Meldabex.Core.ViewModels.VideoNews.VideoNewsContent;
using Meldabex.Core.ViewModels.Web;

namespace Meldabex.Core
{
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            // The service receives every resource type and then the culture, and only afterwards
            // is it registered, so anything resolving ILocalizationService gets it fully
            // configured.
            var localService = new LocalizationService(
                // Register resource types
                typeof(MeldabexResources),
                typeof(GlobalResources),
                typeof(AuthResources),
                typeof(CabinetResources),
                typeof(ClubResources),
                typeof(ContactsResources),
                typeof(DiscountResources),
                typeof(MainResources),
                typeof(MatchesResources),
                typeof(MenuResources),
                typeof(NewsResources),
                typeof(PhotoNewsResources),
                typeof(ShopsResources),
                typeof(TablesResources),
                typeof(TeamResources),
                typeof(VideoNewsResources),
                typeof(OnMatch),
                typeof(NotificationsResources),
                typeof(QuizResources),
                typeof(OnboardingResources),
                typeof(WidgetResources));
            
            //Load current culture from App Settings
            localService.SetCurrentUICulture(AppSettings.SettingsCulture ?? CultureInfo.CurrentUICulture);

            // Registered as a ready instance, so every resolve returns this same object with the
            // culture already applied.
            Mvx.IoCProvider.RegisterSingleton<ILocalizationService>(localService);
            
            // Init static api
           new Meldabex.API.App().Initialize();

            // Registered eagerly as an instance; AppSettings.PushToken hands its token to this
            // interface through CallbackWhenRegistered, so a token saved before this point reaches
            // the service once it is registered here.
            Mvx.IoCProvider.RegisterSingleton<IPushNotificationsService>(new PushNotificationsService());

            // Services
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ISessionService, SessionService>();
            // Lazily constructed singletons are built once, on first resolve, with constructor
            // dependencies taken from the container, so those dependencies only need to be
            // registered by then.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDeeplinkNavigationVmService, DeeplinkNavigationVmService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ISocialService, SocialService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPodcastsManager, PodcastsManager>();

            // IMatchLiveBlockLoaderService
            Mvx.IoCProvider.RegisterType<IClosestMatchEventService, ClosestMatchEventService>();
            // RegisterType yields a new instance on every resolve, unlike the singletons above.
            Mvx.IoCProvider.RegisterType<IMatchLiveBlockLoaderService, MatchLiveBlockLoaderService>();

            // Analytics
            Mvx.IoCProvider.RegisterSingleton<IAnalyticsNotifyingService>(() => new AnalyticsNotifyingService());
            // The factory overload runs the delegate on first resolve and reuses that result
            // afterwards.
            Mvx.IoCProvider.RegisterSingleton<IMeldabexAnalyticsService>(() => new MeldabexAnalyticsService());

            // Every resolve of IUserDialogs returns the library's shared UserDialogs.Instance.
            Mvx.IoCProvider.RegisterSingleton<IUserDialogs>(() => UserDialogs.Instance);

            // All thirteen deeplink view model types are added before the service is registered as
            // a singleton below, so anything resolving it sees the full set.
            var viewModelService = new ViewModelLookupService();
            viewModelService.RegisterDeeplink(typeof(NewsContentPageViewModel));
            viewModelService.RegisterDeeplink(typeof(PhotoNewsContentViewModel));
            viewModelService.RegisterDeeplink(typeof(VideoNewsContentViewModel));
            viewModelService.RegisterDeeplink(typeof(NotificationDetailsViewModel));
            viewModelService.RegisterDeeplink(typeof(MatchViewModel));
            viewModelService.RegisterDeeplink(typeof(CurrentMatchViewModel));
            viewModelService.RegisterDeeplink(typeof(QuizViewModel));
            viewModelService.RegisterDeeplink(typeof(PersonViewModel));
            viewModelService.RegisterDeeplink(typeof(OnMatchViewModel));
            viewModelService.RegisterDeeplink(typeof(StadiumServicesViewModel));
            viewModelService.RegisterDeeplink(typeof(WebWithHeaderViewModel));
            viewModelService.RegisterDeeplink(typeof(TicketsViewModel));
            viewModelService.RegisterDeeplink(typeof(MatchesViewModel));


            Mvx.IoCProvider.RegisterSingleton<IViewModelLookupService>(viewModelService);
            
            // HideOnboarding defaults to false, so a fresh install starts at OnboardingViewModel;
            // after the onboarding command saves true, later launches start at MainViewModel.
            if (!AppSettings.HideOnboarding)
                RegisterAppStart<OnboardingViewModel>();
            else
                RegisterAppStart<MainViewModel>();
        }
    }
}
