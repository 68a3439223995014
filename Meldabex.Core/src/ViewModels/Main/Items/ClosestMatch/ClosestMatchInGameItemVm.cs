/*
 * Presents a match in progress on the closest-match card: live events timeline, current time state
 * and a watch-for-free action. SetMatchModel loads the timeline events synchronously. HasEvents
 * then feeds IsWinlineKoefVisible and GetRequiredSize, so events hide the Winline coefficient and
 * push the card towards a larger size. OnSizeChanged adjusts the logo and stretch flags only for
 * the Large size.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.Core.Services;
using Xamarin.Essentials;
using Meldabex.API.Models;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.ViewModels.Matches.Match;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Main.Items.ClosestMatch
{
    public class ClosestMatchInGameItemVm : BaseNotFinishedClosestMatchItemVm
    {
        private readonly IClosestMatchEventService _closestMatchEventService;
        private MvxObservableCollection<EventItemViewModel> _events;

        /// <summary>
        /// Starts true and is changed only in OnSizeChanged on a Large card that shows the Winline
        /// translation. Its change is not raised.
        /// </summary>
        public bool IsWatchForFreeStretchable { get; set; } = true;

        public ClosestMatchInGameItemVm(
            IDeeplinkNavigationVmService deeplinkNavigationVmService,
            ISessionService sessionService,
            IClosestMatchEventService closestMatchEventService) :
            base(deeplinkNavigationVmService, sessionService)
        {
            _closestMatchEventService = closestMatchEventService;

            WatchForFreeCommand = new MvxAsyncCommand(DoWatchForFree);
        }

        /// <summary>
        /// Setting a new collection also raises IsWinlineKoefVisible, because that override depends
        /// on HasEvents.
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
                RaisePropertyChanged(() => HasEvents);
                RaisePropertyChanged(() => IsWinlineKoefVisible);
            }
        }

        /// <summary>
        /// The coefficient yields to the events timeline: once any event exists, it is hidden
        /// whatever the base class says.
        /// </summary>
        public override bool IsWinlineKoefVisible => base.IsWinlineKoefVisible && !HasEvents;

        public bool HasEvents => Events?.Any() == true;
        
        public IMvxAsyncCommand WatchForFreeCommand { get; }

        public string WatchForTitle => MatchesResources.WatchFor.ToUpper();

        public string FreeTitle => MatchesResources.Free.ToUpper();

        public bool IsMeldabexLogoVisible { get; set; } = false;

        /// <summary>
        /// The event load runs on the thread pool, and Wait blocks until Events is assigned.
        /// Exceptions are passed to OnException rather than rethrown. Only events marked
        /// ShowOnTimeline are kept.
        /// </summary>
        public override void SetMatchModel(Match matchModel)
        {
            base.SetMatchModel(matchModel);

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

        /// <summary>
        /// Stadium buttons together with either events or the coefficient give Large. Either
        /// stadium buttons or events alone give Medium. For example, events without stadium buttons
        /// give Medium, and neither gives Small.
        /// </summary>
        public override ClosestMatchSize GetRequiredSize()
        {
            if ((HasEvents && HasStadiumButtons)
                || (IsWinlineKoefVisible && HasStadiumButtons))
            {
                return ClosestMatchSize.Large;
            }

            if (HasStadiumButtons
                || HasEvents)
            {
                return ClosestMatchSize.Medium;
            }

            return ClosestMatchSize.Small;
        }

        protected override string GetMatchDateString()
        {
            return MatchesResources.Now.ToUpper();
        }

        /// <summary>
        /// Stores the computed state in TimeState as a side effect, so reading the time string also
        /// updates that property.
        /// </summary>
        protected override string GetMatchTimeString()
        {
            TimeState = CurrentMatchTimeState(MatchModel, MatchTimeModel);
            return TimeState;
        }

        /// <summary>
        /// Only Large cards change these flags. Other sizes keep their previous values, which start
        /// as stretchable and no logo.
        /// </summary>
        protected override void OnSizeChanged(ClosestMatchSize closestMatchSize)
        {
            base.OnSizeChanged(closestMatchSize);

            if (closestMatchSize == ClosestMatchSize.Large)
            {
                if (ShowWinlineTranslation)
                {
                    // The free-watch button stretches unless it must share the card with both
                    // stadium buttons and events.
                    IsWatchForFreeStretchable = !HasStadiumButtons || !HasEvents;
                    IsMeldabexLogoVisible = false;
                }
                else if (HasStadiumButtons && HasEvents)
                {
                    IsMeldabexLogoVisible = false;
                }
                else
                {
                    IsMeldabexLogoVisible = true;
                }
            }
        }

        /// <summary>
        /// Does nothing unless the match has a Winline freebet button with a URL. That URL is
        /// opened in the system browser.
        /// </summary>
        private async Task DoWatchForFree(CancellationToken arg)
        {
            if (MatchModel.Winline?.FreebetBtn?.Url != null)
                await Browser.OpenAsync(MatchModel.Winline.FreebetBtn.Url);
        }
    }
}
