/*
 * Builds the API layer at startup by filling the MvvmCross IoC container. Initialize runs Realm's
 * module setup first, then registers one ready-made connection service and one API cache, then
 * maps every service interface to its implementation as a lazily built singleton. The services are
 * built only when first resolved, so Initialize must run before anything resolves an API service.
 * The connection and cache registrations must also be in place before that first resolve, so that
 * service constructors can find them.
 */
using System;
using ConnectionBase.Services;
using MvvmCross;
using Meldabex.API.Services;
using Meldabex.API.Services.ApiCache;
using Meldabex.API.Services.Implementation;

namespace Meldabex.API
{
    /// <summary>
    /// Sets up the API: the connection, the cache and one implementation of every service.
    /// </summary>
    public class App
    {
        public void Initialize()
        {
            // Runs before any registration, so it is done before any service below can be resolved
            // or built.
            RealmModuleInitializer.Initialize();

            // Built eagerly, so every service that asks for IConnectionService shares this one
            // connection and its timeout; the setting is in whole seconds, e.g. a setting of 30
            // becomes a TimeSpan of 30 seconds.
            Mvx.IoCProvider.RegisterSingleton<IConnectionService>(
                new ConnectionService(TimeSpan.FromSeconds(ApiSettings.RequestTimeoutInSeconds)));
            // A single cache instance, handed to every service that asks for IApiCache.
            Mvx.IoCProvider.RegisterSingleton<IApiCache>(new ApiCache());

            // Each implementation is created only when its interface is first resolved, and that
            // one instance is returned for every later resolve; its constructor parameters are
            // filled from the container at that moment.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IArticleService, ArticleService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAuthService, AuthService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IBannersService, BannersService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IBestPlayersService, BestPlayersService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IClubService, ClubService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ICommentsService, CommentsService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IContactsService, ContactsService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDiscountService, DiscountService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMatchMessengerService, MatchMessengerService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMatchSocialsService, MatchSocialsService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMatchesService, MatchesService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMediaService, MediaService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMeldabexAnalyticsApiService, MeldabexAnalyticsApiService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMenuService, MenuService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<INewsService, NewsService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<INotificationsService, NotificationsService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IOnMatchService, OnMatchService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPodcastsService, PodcastsService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPushService, PushService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IQuizService, QuizService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IReviewService, ReviewService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ISearchService, SearchService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IShopService, ShopService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IStadiumServices, StadiumServices>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ITablesService, TablesService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ITeamsService, TeamsService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ITicketsService, TicketsService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ITvService, TvService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUserService, UserService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IVersionService, VersionService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IYandexMetricaService, YandexMetricaService>();
        }
    }
}
