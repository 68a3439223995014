/*
 * Drives the main screen. On start it loads banners, closest-match info, news and videos in
 * parallel. Once the match info names a season and a team, it also loads the closest-matches
 * strip, and, when a tour id is present, best players and tables. Each closest match becomes an
 * item view model chosen by status; an in-progress match gets two timers, one reloading its model
 * every 20 seconds and one redrawing its clock every second. All loads share the OnUnbindCTS
 * token, which is recreated whenever it is missing or cancelled. Later appearances and
 * pull-to-refresh reload only the match strip, and timers are disposed when the view disappears.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ConnectionBase.Exceptions;
using MvvmCross;
using MvvmCross.Binding.Extensions;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.API.Services.ApiCache;
using Meldabex.API.Services.Implementation;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources;
using Meldabex.Core.Resources.Main;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Main.Frames.BestPlayers;
using Meldabex.Core.ViewModels.Main.Frames.Tables;
using Meldabex.Core.ViewModels.Main.Frames.MeldabexTv;
using Meldabex.Core.ViewModels.Main.Items;
using Meldabex.Core.ViewModels.Main.Items.ClosestMatch;
using Meldabex.Core.ViewModels.Matches.Match;
using Meldabex.Core.ViewModels.News;
using Meldabex.Core.ViewModels.News.Items;
using Meldabex.Core.ViewModels.News.NewsContent;
using Meldabex.Core.ViewModels.PhotoNews.PhotoNewsContent;
using Meldabex.Core.ViewModels.Team.Person;
using Meldabex.Core.ViewModels.VideoNews.VideoNewsContent;

namespace Meldabex.Core.ViewModels.Main
{
	using News = Meldabex.API.Models.News;

	public sealed class MainViewModel : RefreshViewModel
	{
		/// <summary>
		/// Number of news items asked for in LoadNews.
		/// </summary>
		private const int NEWS_COUNT = 2;
		private const int NEWS_AD_POSITION = 1;

		/// <summary>
		/// Per-second clock timer for an in-progress match; at most one exists per instance,
		/// because each start disposes the previous one.
		/// </summary>
		private Timer _onServerTimer;
		/// <summary>
		/// 20-second refresh timer for an in-progress match, replaced on each start like the clock
		/// timer.
		/// </summary>
		private Timer _onMatchTimer;
		/// <summary>
		/// Offset of the server clock from local UTC, taken from a loaded match time. It is static,
		/// so a value computed by one instance is kept for every later instance.
		/// </summary>
		public static TimeSpan? ServerTimeDiff;

		/// <summary>
		/// Set in Start and cleared after the first ViewAppeared, so the first appearance does not
		/// repeat the load Start already began.
		/// </summary>
		private bool _firstRun;
		private int homeTeamScore = 1;

		#region Properties

		private ICommand _newsSelectionCommand;
		/// <summary>
		/// Each command is created on first access and reused afterwards.
		/// </summary>
		public ICommand NewsSelectionCommand => _newsSelectionCommand ?? (_newsSelectionCommand = new MvxCommand<object> (OnNewsSelectionChangedExecute));

		private ICommand _closestMatchesSelectionCommand;
		public ICommand ClosestMatchesSelectionCommand => _closestMatchesSelectionCommand ?? (_closestMatchesSelectionCommand = new MvxCommand<BaseClosestMatchItemVm> (OnClosestMatchesSelectionExecute));

		private ICommand _bannerSelectionCommand;
		public ICommand BannerSelectionCommand => _bannerSelectionCommand ?? (_bannerSelectionCommand = new MvxCommand<MainBannerItemVm> (OnBannerSelectionExecute));

		private ICommand _allNewsCommand;
		public ICommand AllNewsCommand => _allNewsCommand ?? (_allNewsCommand = new MvxCommand (OnAllNewsExecute));

		private ObservableCollection<MainBannerItemVm> _bannerItems;
		public ObservableCollection<MainBannerItemVm> BannerItems {
			get => _bannerItems;
			set {
				_bannerItems = value;
				RaisePropertyChanged (() => BannerItems);
			}
		}

		private List<IAdFoxViewModel> newsItems;
		public List<IAdFoxViewModel> NewsItems {
			get => newsItems;
			set => SetProperty (ref newsItems, value);
		}

		private bool _isContentLoaded;
		public bool IsContentLoaded {
			get => _isContentLoaded;
			set => SetProperty (ref _isContentLoaded, value);
		}

		private bool _isClosestMatchesLoading = true;
		public bool IsClosestMatchesLoading {
			get => _isClosestMatchesLoading;
			set => SetProperty (ref _isClosestMatchesLoading, value);
		}

		private MvxObservableCollection<BaseClosestMatchItemVm> closestMatches = new MvxObservableCollection<BaseClosestMatchItemVm> ();
		public MvxObservableCollection<BaseClosestMatchItemVm> ClosestMatches {
			get => closestMatches;
			set {
				SetProperty (ref closestMatches, value);
				// ClosestMatchesCount is computed rather than stored, so it has to be raised by
				// hand whenever the collection changes.
				RaisePropertyChanged ("ClosestMatchesCount");
			}
		}
		public int ClosestMatchesCount => ClosestMatches.Count();

		private ClosestMatchSize _closestMatchSize;
		public ClosestMatchSize ClosestMatchSize {
			get => _closestMatchSize;
			set => SetProperty (ref _closestMatchSize, value);
		}

		/// <summary>
		/// Position in the loaded match list that the view should bring into focus; it is set only
		/// at the end of LoadClosestMatches.
		/// </summary>
		private int? _mostClosestMatchPosition;
		public int? MostClosestMatchPosition {
			get => _mostClosestMatchPosition;
			set => SetProperty (ref _mostClosestMatchPosition, value);
		}

		public BestPlayersFrameVM BestPlayers { get; }

		public MeldabexTvFrameVM MeldabexTv { get; }

		public TablesFrameVM TablesFrameVM { get; }

		public string AllNewsText {
			get => MainResources.AllNews.ToUpper ();
		}

		public string NewsText {
			get => MainResources.NewsTitle.ToLower ().ToFirstCharUppercase ();
		}

		private AFBannerFrame _topAd;
		public AFBannerFrame TopAd {
			get => _topAd;
			set {
				SetProperty(ref _topAd, value);
			}
		}

		private AFBannerFrame _bottomAd;
		public AFBannerFrame BottomAd {
			get => _bottomAd;
			set {
				SetProperty(ref _bottomAd, value);
			}
		}

		#endregion

		#region Services

		private INewsService NewsApiService { get; }
		private IBannersService BannersApiService { get; }
		private IMatchesService MatchesApiService { get; }
		private ITvService TvApiService { get; }
		private IBestPlayersService BestPlayersApiService { get; }
		private ITablesService TablesApiService { get; }
		private ITeamsService TeamsService { get; }

		#endregion

		public MainViewModel (INewsService newsService, IBannersService bannersService, IMatchesService matchesService, IBestPlayersService bestPlayersService, ITablesService tablesService, ITeamsService teamsService, ITvService tvService)
		{
			// The main screen replaces the navigation stack instead of being pushed on top of it.
			VmNavigationType = NavigationType.ClearAndPush;
			AnalyticsName = "Главная страница приложения";

			BannerItems = new ObservableCollection<MainBannerItemVm> ();
			BestPlayersApiService = bestPlayersService;
			NewsApiService = newsService;
			BannersApiService = bannersService;
			MatchesApiService = matchesService;
			TvApiService = tvService;
			TablesApiService = tablesService;
			TeamsService = teamsService;

			// Frames are built through IoC so their own dependencies are injected; BestPlayers
			// hands player taps back to ShowPlayerVM.
			BestPlayers = Mvx.IoCProvider.IoCConstruct<BestPlayersFrameVM> ();
			BestPlayers.ShowPlayerHandler = ShowPlayerVM;

			MeldabexTv = Mvx.IoCProvider.IoCConstruct<MeldabexTvFrameVM> ();

			TablesFrameVM = Mvx.IoCProvider.IoCConstruct<TablesFrameVM> ();

			// Paging is off, matching LoadMoreContent, which loads nothing.
			CanLoadMore = false;
            TopAd = new AFBannerFrame() { Position = AFBannerPosition.Main };
            BottomAd = new AFBannerFrame() { Position = AFBannerPosition.Main2 };
        }

		#region Support methods

		/// <summary>
		/// Shows the busy flag while the player loads. Any load failure is swallowed, and
		/// navigation happens only when a player came back; the team id comes from the current
		/// BestPlayers model.
		/// </summary>
		private async Task ShowPlayerVM(string playerId) {
			Loading = true;
			TeamPlayer player = null;
			if (OnUnbindCTS is null || OnUnbindCTS.IsCancellationRequested)
			{
				OnUnbindCTS = new CancellationTokenSource();
			}
			try {
				player = await TeamsService.LoadPlayer(playerId, PersonType.Player, OnUnbindCTS.Token);
			} catch (Exception) {
				// ignored
			}
			Loading = false;
			if (!(player is null))
			{
                await NavigationService.Navigate<PersonViewModel>(new PersonBundle(NavigationType.Push, BestPlayers.Model.TeamId, player, PersonType.Player, true));
			}
		}
		/// <summary>
		/// Runs the 20-second refresh for one in-game item. Because the previous timer is always
		/// disposed first, when several matches are in progress only the last one passed here keeps
		/// a refresh timer.
		/// </summary>
		private void StartOnTheMatchCheckingTimer(ClosestMatchInGameItemVm matchViewModel)
		{
			if (matchViewModel is null)
				return;

			if (!(_onMatchTimer is null))
			{
				_onMatchTimer.Dispose();
				_onMatchTimer = null;
			}
			// Only matches still InProgress get a timer; the first tick comes 20 seconds after
			// start.
			if (_onMatchTimer is null && matchViewModel.Status == MatchStatus.InProgress)
			{
				_onMatchTimer = new Timer((timer) => {
					// The update runs as a separate task so the timer callback does not wait on
					// network calls.
					Task.Run(() => UpdateInGameMatch(matchViewModel));
				}, null, TimeSpan.FromSeconds(20), TimeSpan.FromSeconds(20));
			}
		}

		/// <summary>
		/// Starts the per-second clock redraw for an in-game item, and may also set the shared
		/// server-time offset.
		/// </summary>
		private void StartOnTheServerCheckingTimer(ClosestMatchInGameItemVm matchViewModel, bool overwriteServerTime = false)
		{
			if (matchViewModel is null)
				return;

			if (!(_onServerTimer is null))
			{
				_onServerTimer.Dispose();
				_onServerTimer = null;
			}
			// The offset is computed only when it is still unknown or when overwriteServerTime is
			// true. Example: server time 12:00:05 and local UTC 12:00:00 give ServerTimeDiff = +5
			// s.
			if (ServerTimeDiff == null | overwriteServerTime)
			{
				if (matchViewModel?.MatchTimeModel != null)
				{
					ServerTimeDiff = matchViewModel?.MatchTimeModel?.CurrentTime.DateTime - DateTime.UtcNow;
				}
			}
			if (_onServerTimer is null)
			{
				// The callback captures this item, so that same instance keeps redrawing from its
				// stored match and time models until the timer is disposed.
				_onServerTimer = new Timer((timer) => {
					matchViewModel.SetTimeState(matchViewModel.MatchModel, matchViewModel.MatchTimeModel);
				}, null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
			}
		}

		/// <summary>
		/// Stops both match timers; called when the view disappears.
		/// </summary>
		private void DisposeTimers()
		{
			if (!(_onMatchTimer is null))
			{
				_onMatchTimer.Dispose();
				_onMatchTimer = null;
			}
			if (!(_onServerTimer is null))
			{
				_onServerTimer.Dispose();
				_onServerTimer = null;
			}
		}

		#endregion

		#region Requests

		/// <summary>
		/// Wraps the full load in the busy flag.
		/// </summary>
		private async Task LoadContent()
		{
			Loading = true;
			await LoadAll();
			Loading = false;
		}

		private async Task LoadAll()
		{
			if (OnUnbindCTS is null || OnUnbindCTS.IsCancellationRequested)
			{
				OnUnbindCTS = new CancellationTokenSource();
			}
			var cancellationToken = OnUnbindCTS.Token;
			// Match info is requested first and kept separately, because the strip, best players
			// and tables all need its result; banners, news and videos run alongside it.
			var closestMatchInfoTask = LoadClosestMatchInfo(cancellationToken);
			var tasks = new List<Task> { LoadMainBanners(cancellationToken), closestMatchInfoTask, LoadNews(cancellationToken), LoadVideos(cancellationToken) };

			await closestMatchInfoTask;
			
			// Reading Result is safe here because the task has already been awaited.
			var closestMatchInfo = closestMatchInfoTask.Result;
			var seasonId = closestMatchInfo?.SeasonId;
			var teamId = closestMatchInfo?.TeamId;
			// On cancellation, missing info, or an empty season or team id, the method returns
			// without awaiting the banner, news and video tasks. Those tasks keep running on their
			// own and still set their properties, but LoadContent clears Loading before they
			// finish.
			if (cancellationToken.IsCancellationRequested || closestMatchInfo is null || seasonId.IsNullOrEmtpy () || teamId.IsNullOrEmtpy ())
				return;
			tasks.Add(LoadClosestMatches (closestMatchInfo, cancellationToken));
			// TourId is passed as the championship id, so best players and tables are skipped when
			// it is empty.
			if (!(closestMatchInfo.TourId.IsNullOrEmtpy ()))
			{
				tasks.Add(LoadBestPlayers (closestMatchInfo.TourId, seasonId, cancellationToken));
				tasks.Add(LoadTables (teamId, seasonId, closestMatchInfo.TourId, cancellationToken));
			}
			
			await Task.WhenAll(tasks);
		}

		private async Task LoadClosestMatches(ClosestMatchInfo matchInfo, CancellationToken cancellationToken)
		{
			// The spinner shows only when the strip is empty, so a refresh keeps the old cards
			// visible until the new ones arrive.
			if (ClosestMatchesCount == 0)
			{
				IsClosestMatchesLoading = true;
			}
			var closestMatches = new List<BaseClosestMatchItemVm>();
			try
			{
				// LoadMatchesInfo can pass null when the info request failed; in that case the
				// strip is left as it is.
				if (matchInfo != null)
				{
					var matches = await MatchesApiService.LoadClosestMatches(cancellationToken);

					foreach (var match in matches)
					{
						var matchViewModel = CreateMatchViewModelByStatus(match.Status);
						matchViewModel.SetMatchModel(match);

						// Detailed match info is attached only to the item whose id matches the
						// closest match, and only if that item is a not-finished type.
						if (match.Id.Equals(matchInfo.MatchId))
						{
							if (matchViewModel is BaseNotFinishedClosestMatchItemVm notFinishedMatch)
							{
								notFinishedMatch.SetMatchInfo(matchInfo);
							}
						}

						// In-game items get their time model loaded and both timers started; every
						// other item gets a null time.
						if (matchViewModel is ClosestMatchInGameItemVm matchInGame)
						{
							var matchTimeModel = await MatchesApiService.LoadMatchTime(matchInfo.MatchId, cancellationToken);
							if (matchTimeModel != null)
							{
								matchViewModel.SetMatchTime(matchTimeModel);
							}
							StartOnTheMatchCheckingTimer(matchInGame);
							StartOnTheServerCheckingTimer(matchInGame);
						}
						else
						{
							matchViewModel.SetMatchTime(null);
						}

						closestMatches.Add(matchViewModel);
					}

					// The whole list is swapped in one call, which bypasses the ClosestMatches
					// setter, so the count is raised explicitly.
					ClosestMatches.ReplaceWith(closestMatches);
					RaisePropertyChanged("ClosestMatchesCount");
					
					// One size is worked out from all items and then applied to each item, so
					// every card in the strip uses the same layout.
					ClosestMatchSize = DefineClosestMatchSize(ClosestMatches);
					ClosestMatches.ForEach(cm => cm.ClosestMatchSize = this.ClosestMatchSize );
					IsClosestMatchesLoading = false;

					await RaisePropertyChanged("ClosestMatches");
					
					// Focus order: the match named by matchInfo; otherwise the first match that
					// has not ended; otherwise the last index. Example: statuses Ended, Ended,
					// BeforeGame with no id match give the position of the third match; three
					// Ended matches give 2.
					var position = 0;
					var closestMatch = matches?.FirstOrDefault(m => m.Id == matchInfo.MatchId);
					if (closestMatch != null)
						position = matches.GetPosition(closestMatch);
					else
					{
						closestMatch = matches?.FirstOrDefault(m => m.Status != MatchStatus.Ended);
						if (closestMatch != null)
						{
							position = matches.GetPosition(closestMatch);
						}
						else
							position = matches?.Count - 1 ?? 0;
					}

					// The focus position is set 500 ms after the list change has been raised.
					await Task.Delay(500);

					MostClosestMatchPosition = position;
				}
			}
			catch (ConnectionException ex)
			{
				OnConnectionException(ex);
			}
			catch (Exception ex)
			{
				OnException(ex);
			}
		}

		/// <summary>
		/// Ended, and any status not listed, produce the after-game item.
		/// </summary>
		private BaseClosestMatchItemVm CreateMatchViewModelByStatus(MatchStatus matchStatus)
		{
			switch (matchStatus)
			{
				case MatchStatus.BeforeGame:
					return Mvx.IoCProvider.IoCConstruct<ClosestMatchBeforeGameItemVm>();
				case MatchStatus.InProgress:
					return Mvx.IoCProvider.IoCConstruct<ClosestMatchInGameItemVm>();
				case MatchStatus.Ended:
				default:
					return Mvx.IoCProvider.IoCConstruct<ClosestMatchAfterGameItemVm>();
			}
		}

		/// <summary>
		/// ORs together the size every item asks for, and SMALL_HOME takes priority over
		/// SMALL_AWAY. Example: one item needing SMALL_AWAY and another needing SMALL_HOME gives
		/// SMALL_HOME.
		/// </summary>
		private ClosestMatchSize DefineClosestMatchSize(IEnumerable<BaseClosestMatchItemVm> matches)
		{
			ClosestMatchSize size = ClosestMatchSize.NORMAL;
			matches.ForEach(m => size |= m.GetRequiredSize());

			if (size.HasFlag(ClosestMatchSize.SMALL_HOME))
				return ClosestMatchSize.SMALL_HOME;
			else if (size.HasFlag(ClosestMatchSize.SMALL_AWAY))
				return ClosestMatchSize.SMALL_AWAY;
			else
				return ClosestMatchSize.NORMAL;
		}

		private async Task LoadTables(string teamId, string seasonId, string championshipId, CancellationToken cancellationToken)
		{
			try
			{
				var model = await TablesApiService.LoadTournaments(teamId, seasonId, cancellationToken);
				// The frame gets the team, season and championship along with the loaded
				// tournaments.
				await TablesFrameVM.SetModel(model, teamId, seasonId, championshipId);
			}
			catch (ConnectionException ex)
			{
				OnConnectionException(ex);
			}
			catch (Exception ex)
			{
				OnException(ex);
			}
		}

		private async Task LoadBestPlayers(string championshipId, string seasonId, CancellationToken cancellationToken)
		{
			try
			{
				var model = await BestPlayersApiService.LoadByChampionship(championshipId, seasonId, cancellationToken);
				BestPlayers.SetModel(model);
			}
			catch (ConnectionException ex)
			{
				OnConnectionException(ex);
			}
			catch (Exception ex)
			{
				OnException(ex);
			}
		}

		private async Task LoadMainBanners (CancellationToken cancellationToken)
		{
			var modelItems = new List<MainBannerItemVm>();
			try
			{
				// A null or empty response leaves the current banners in place.
				var data = await BannersApiService.LoadMainBanners(cancellationToken);
				if (!data.IsNullOrEmpty ())
				{
					modelItems = data.Select(SetupBannerItem).ToList();
					// The bound collection is replaced on the main thread because this code can
					// run on a background task.
					InvokeOnMainThread(() => BannerItems = new ObservableCollection<MainBannerItemVm>(modelItems));
				}
			}
			catch (ConnectionException ex)
			{
				OnConnectionException(ex);
			}
			catch (Exception ex)
			{
				OnException(ex);
			}
		}

		/// <summary>
		/// Returns null on any failure, which makes LoadAll stop before the dependent loads.
		/// </summary>
		private async Task<ClosestMatchInfo> LoadClosestMatchInfo (CancellationToken cancellationToken)
		{
			try
			{
                return await MatchesApiService.LoadClosestMatch(cancellationToken);
            }
			catch (ConnectionException ex)
			{
				OnConnectionException(ex);
			}
			catch (Exception ex)
			{
				OnException(ex);
			}
			return null;
		}

		private async Task LoadNews(CancellationToken cancellationToken)
		{
			try
			{
				// A null or empty result keeps the previous news list.
				var data = await NewsApiService.LoadNewsInCategory(null, default, NEWS_COUNT, cancellationToken);
				if (!data.IsNullOrEmpty ())
				{
					NewsItems = data.Select(SetupNewsItem).ToList();
				}
			}
			catch (ConnectionException ex)
			{
				OnConnectionException(ex);
			}
			catch (Exception ex)
			{
				OnException(ex);
			}
		}

		private async Task LoadVideos(CancellationToken cancellationToken)
		{
			try
			{
				var data = await TvApiService.GetMainVideos(cancellationToken);
				if (!data.IsNullOrEmpty ())
				{
					// Videos are handed straight to the TV frame; an empty result leaves its items
					// unchanged.
					MeldabexTv.Items = data.Select(SetupVideoItem).ToList();
				}
			}
			catch (ConnectionException ex)
			{
				OnConnectionException(ex);
			}
			catch (Exception ex)
			{
				OnException(ex);
			}
		}

		/// <summary>
		/// Reloads only the closest-match strip. It is used on later appearances, on refresh, and
		/// when an in-game match ends.
		/// </summary>
		private async Task LoadMatchesInfo()
		{
			if (OnUnbindCTS is null || OnUnbindCTS.IsCancellationRequested)
			{
				OnUnbindCTS = new CancellationTokenSource();
			}
			var cancellationToken = OnUnbindCTS.Token;
			var matchInfo = await LoadClosestMatchInfo(cancellationToken);
			await LoadClosestMatches(matchInfo, cancellationToken);
		}

		/// <summary>
		/// Called from the match timer with no cancellation token and no error handling of its own.
		/// When the match has ended, the whole strip reloads, which rebuilds the items and restarts
		/// their timers; otherwise the item's model is updated in place.
		/// </summary>
		private async Task UpdateInGameMatch(BaseClosestMatchItemVm inGameMatch)
		{
			if (inGameMatch == null)
				return;

			var updatedMatchInfo = await MatchesApiService.LoadMatchInfo(inGameMatch.MatchModel.Id, System.Threading.CancellationToken.None);
			if (updatedMatchInfo.Status == MatchStatus.Ended)
			{
				await LoadMatchesInfo();
			}
			else
			{
				inGameMatch.SetMatchModel(updatedMatchInfo);
			}
		}

		private MainBannerItemVm SetupBannerItem (Banner model)
			=> new MainBannerItemVm (model);

		private IAdFoxViewModel SetupNewsItem (News model)
			=> new NewsItemVm (model);

		private MeldabexTvItemVm SetupVideoItem (MediaVideo model)
			=> new MeldabexTvItemVm (model);

		/// <summary>
		/// Text news opens a pager over all text items currently in NewsItems. Photo and video news
		/// open by gallery id, and any other type opens its WebUrl in the system browser.
		/// </summary>
		private void OnNewsSelectionChangedExecute (object item)
		{
			if (item is NewsItemVm newsItem)
			{
				switch (newsItem.Model.Type) {
					case NewsType.Text:
						ShowViewModel<NewsContentsPagesViewModel> (new NewsContentPagesBundle (null, newsItem.Model, NewsItems.Where (x => x is NewsItemVm && (x as NewsItemVm).Model.Type == NewsType.Text).Select (y => (y as NewsItemVm).Model).ToList ()));
						break;
					case NewsType.Photo:
						ShowViewModel<PhotoNewsContentViewModel> (new PhotoNewsContentBundle (newsItem.Model.GalleryID, NavigationType.Push));
						break;
					case NewsType.Video:
						ShowViewModel<VideoNewsContentViewModel> (new VideoNewsContentBundle (newsItem.Model.GalleryID, NavigationType.Push));
						break;
					default:
						if (!newsItem.Model.WebUrl.IsNullOrEmtpy ())
						{
							// The browser is opened from the main thread, and failures are passed
							// to OnException.
							InvokeOnMainThread(async () =>
							{
								try
								{
									await Browser.OpenAsync(newsItem.Model.WebUrl);
								}
								catch (Exception ex)
								{
									OnException(ex);
								}
							});
						}
						break;
				}
			}
		}

		private void OnBannerSelectionExecute (MainBannerItemVm item)
		{
			// A deeplink takes precedence over an external link; a banner with neither does
			// nothing.
			if (!item.Model.Deeplink.IsNullOrEmtpy ())
			{
				Mvx.IoCProvider.Resolve<IDeeplinkNavigationVmService> ().NavigateTo (item.Model.Deeplink);
			}
			else if (!item.Model.ExternalLink.IsNullOrEmpty ())
			{
				try
				{
					Browser.OpenAsync (item.Model.ExternalLink);
				}
				catch (Exception ex)
				{
					OnException(ex);
				}
			}
		}

		/// <summary>
		/// async void because the command signature has no return value; it navigates to the match
		/// screen by the selected match's id.
		/// </summary>
		private async void OnClosestMatchesSelectionExecute (BaseClosestMatchItemVm item)
			=> await NavigationService.Navigate<MatchViewModel> (new MatchBundle (NavigationType.Push, item.MatchModel.Id));

		private void OnAllNewsExecute ()
			=> ShowViewModel<NewsViewModel>();

		#endregion

		#region Base methods

		protected override void InitFromBundle (IMvxBundle parameters)
		{
			// Keeps the incoming bundle data in SaveBundle.
			SaveBundle = new MvxBundle (parameters.Data);
		}

		public override void Start ()
		{
			base.Start ();
			_firstRun = true;
			// Loading runs on a background task so Start returns immediately.
			Task.Run (LoadContent);
		}

		protected override async Task ReloadContent()
		{
			// The API cache is cleared first so the reload fetches fresh match data instead of
			// cached responses.
			Mvx.IoCProvider.Resolve<IApiCache>().ClearCache();
			await Task.Delay(500);
			await LoadMatchesInfo();
		}

		protected override Task LoadMoreContent ()
			=> Task.FromResult (false);

		public override void ViewAppeared ()
		{
			base.ViewAppeared ();
			if (!_firstRun) {
				// Appearances after the first refresh the match strip, which also restarts the
				// timers that ViewDisappeared stopped.
				Task.Run (LoadMatchesInfo);
			}
			Mvx.IoCProvider.Resolve<IYandexMetricaService>().TrackEvent("view_Main_screen");
			_firstRun = false;
		}

		public override void ViewDisappeared ()
		{
			// Timers are stopped while the screen is hidden; LoadMatchesInfo on the next
			// appearance starts them again.
			DisposeTimers ();
			base.ViewDisappeared ();
		}

		#endregion
	}
}
