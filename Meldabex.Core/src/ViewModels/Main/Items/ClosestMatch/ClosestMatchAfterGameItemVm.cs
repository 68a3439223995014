/*
 * Presents a finished match on the closest-match card: events timeline, best player, statistics,
 * video review and best-player voting. SetMatchModel fills either BestPlayer from the match, or
 * Events from IClosestMatchEventService when the match has no best player. It then raises all
 * visibility flags. Those flags combine BestPlayer, Events and the current ClosestMatchSize. The
 * card's size and any later size change feed back into the same flags, so both SetMatchModel and
 * OnSizeChanged re-raise them.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.Core.Services;
using Xamarin.Essentials;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.ViewModels.Matches.Match;
using Meldabex.Core.ViewModels.Matches.Match.Items.Abstract;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Meldabex.Core.Extentions;

namespace Meldabex.Core.ViewModels.Main.Items.ClosestMatch
{
    public class ClosestMatchAfterGameItemVm : BaseClosestMatchItemVm
    {
        private readonly IClosestMatchEventService _closestMatchEventService;
        private readonly ITeamsService _teamsService;
        private MvxObservableCollection<EventItemViewModel> _events;
        private Gdrive _bestPlayer;

        public ClosestMatchAfterGameItemVm(
            IDeeplinkNavigationVmService deeplinkNavigationVmService,
            ISessionService sessionService,
            IClosestMatchEventService closestMatchEventService,
            ITeamsService teamsService) : base(deeplinkNavigationVmService, sessionService)
        {
            _closestMatchEventService = closestMatchEventService;
            _teamsService = teamsService;

            ShowStatisticCommand = new MvxAsyncCommand(DoShowStatistic);
            WatchReviewCommand = new MvxAsyncCommand(DoWatchOverview);
            VoteForBestPlayerCommand = new MvxAsyncCommand(DoVoteForBestPlayer);
        }

        /// <summary>
        /// The change for IsSliderVisible is raised only when the collection instance actually
        /// changes.
        /// </summary>
        public MvxObservableCollection<EventItemViewModel> Events
        {
            get => _events;
            set
            {
                if (!SetProperty(ref _events, value))
                {
                    return;
                }
                RaisePropertyChanged(() => IsSliderVisible);
            }
        }

        /// <summary>
        /// Gates the review command, which navigates to TranslationsUrl.
        /// </summary>
        public bool IsOverviewAvailable => MatchModel != null && !MatchModel.TranslationsUrl.IsNullOrEmpty();

        public string StatisticTitle => MatchesResources.Stats.ToUpper();

        public string ReviewTitle => MatchesResources.VideoReview.ToUpper();

        public bool IsSliderVisible => !Events.IsNullOrEmpty();

        public bool IsBestPlayerVisible => BestPlayer != null;

        /// <summary>
        /// On Large cards the logo fills the space whenever there is no best player. On Medium or
        /// Small cards it also needs the slider to be hidden. For example, a Medium card with
        /// events and no best player shows the slider, not the logo.
        /// </summary>
        public bool IsMeldabexLogoVisible =>
            (ClosestMatchSize == ClosestMatchSize.Large && !IsBestPlayerVisible)
            || (new[] {ClosestMatchSize.Medium, ClosestMatchSize.Small}.Contains(ClosestMatchSize)
                && !IsSliderVisible && !IsBestPlayerVisible);

        public bool IsBestPlayerLarge => IsBestPlayerVisible && ClosestMatchSize == ClosestMatchSize.Large;

        public bool IsBestPlayerMedium => IsBestPlayerVisible && ClosestMatchSize == ClosestMatchSize.Medium;

        public bool IsBestPlayerSmall => IsBestPlayerVisible && ClosestMatchSize == ClosestMatchSize.Small;

        public IMvxAsyncCommand ShowStatisticCommand { get; }

        public IMvxAsyncCommand WatchReviewCommand { get; }

        public IMvxAsyncCommand VoteForBestPlayerCommand { get; }

        public Gdrive BestPlayer
        {
            get => _bestPlayer;
            set
            {
                if (!SetProperty(ref _bestPlayer, value))
                {
                    return;
                }
                RaiseVisiblityPropertiesChanged();
            }
        }

        /// <summary>
        /// Every flag computed from BestPlayer, Events or ClosestMatchSize is raised together, so
        /// bindings stay consistent whichever input changed.
        /// </summary>
        private void RaiseVisiblityPropertiesChanged()
        {
            RaisePropertyChanged(() => IsBestPlayerVisible);
            RaisePropertyChanged(() => IsBestPlayerLarge);
            RaisePropertyChanged(() => IsBestPlayerMedium);
            RaisePropertyChanged(() => IsBestPlayerSmall);
            RaisePropertyChanged(() => IsMeldabexLogoVisible);
            RaisePropertyChanged(() => IsSliderVisible);
            RaisePropertyChanged(() => IsMeldabexPlaceholderVisible);
        }

        public object IsMeldabexPlaceholderVisible => !IsBestPlayerVisible;

        /// <summary>
        /// Medium is requested only for a timeline without a best player. Every other combination,
        /// including a best player with events, asks for Small.
        /// </summary>
        public override ClosestMatchSize GetRequiredSize()
        {
            if (!IsBestPlayerVisible && IsSliderVisible)
            {
                return ClosestMatchSize.Medium;
            }

            return ClosestMatchSize.Small;
        }

        /// <summary>
        /// A match dated today shows "finished", and one dated one day before today shows
        /// "yesterday". Older matches fall back to the model's own date text. Both comparisons use
        /// local DateTime.Now.
        /// </summary>
        protected override string GetMatchDateString()
        {
            if (MatchModel.Date.Date == DateTime.Now.Date)
            {
                return MatchesResources.Finished.ToUpper();
            }
            if (MatchModel.Date.Date == DateTime.Now.Date.AddDays(-1))
            {
                return MatchesResources.Yesterday.ToUpper();
            }

            return MatchModel.MatchDate;
        }

        /// <summary>
        /// When a best player exists, events are not loaded at all, so the slider stays hidden.
        /// Otherwise the load runs on the thread pool and Wait blocks the caller until Events is
        /// set. Failures go to OnException instead of escaping through Wait. Only events flagged
        /// ShowOnTimeline are kept.
        /// </summary>
        public override void SetMatchModel(Match matchModel)
        {
            base.SetMatchModel(matchModel);

            if (matchModel.Gdrive != null)
            {
                BestPlayer = matchModel.Gdrive;
            }
            else
            {
                Task.Run(async () =>
                {
                    try
                    {
                        var eventViewModels = (await _closestMatchEventService.LoadEvents(matchModel))
                            .Where(vm => vm.ShowOnTimeline);
                        Events = new MvxObservableCollection<EventItemViewModel>(eventViewModels);
                    }
                    catch (Exception e)
                    {
                        OnException(e);
                    }
                }).Wait();
            }

            // Raised in both branches, so flags depending on the new match refresh even when
            // BestPlayer or Events did not change.
            RaiseVisiblityPropertiesChanged();
        }

        /// <summary>
        /// IsToday comes from the base class. Today's matches get the "today at" prefix before the
        /// formatted time.
        /// </summary>
        protected override string GetMatchTimeString()
        {
            if (!IsToday)
            {
                return MatchModel.Date.TimeToString();
            }

            return MatchesResources.TodayAt + " " + MatchModel.Date.TimeToString();
        }

        private bool IsMatchEndRecently()
        {
            return DateTime.Now < MatchModel.Date.AddHours(12);
        }

        protected override void OnSizeChanged(ClosestMatchSize closestMatchSize)
        {
            base.OnSizeChanged(closestMatchSize);

            RaiseVisiblityPropertiesChanged();
        }

        /// <summary>
        /// Opens the match screen directly on its statistics tab, using a double push.
        /// </summary>
        private async Task DoShowStatistic(CancellationToken arg)
        {
            await NavigationService.Navigate<MatchViewModel>(new MatchBundle(NavigationType.DoublePush, MatchModel.Id,
                MatchTabType.Statistics));
        }

        private async Task DoWatchOverview(CancellationToken arg)
        {
            await DeeplinkNavigationVmService.NavigateToAsync(MatchModel.TranslationsUrl);
        }

        /// <summary>
        /// Does nothing when there is no best player or no vote URL. Otherwise the URL is opened in
        /// the system browser through Xamarin.Essentials.
        /// </summary>
        private async Task DoVoteForBestPlayer()
        {
            var url = BestPlayer?.VoteUrl;

            if (url == null)
            {
                return;
            }

            await Browser.OpenAsync(url);
        }
    }
}
