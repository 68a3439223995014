/*
 * Builds the header state of one match screen: teams, score, tournament, a filtered event list, a
 * date or status label and a clock label. The caller passes the match and its events once, may
 * later swap the events through SetEvents, hands in a MatchTime through SetMatchTime and then
 * calls UpdateTimeState on a timer. GetMatchTimeState picks the clock text from the match status
 * and the MatchTime period, and GetTimeString clamps and offsets the elapsed time into minutes and
 * seconds. Elapsed live time depends on the shared MainViewModel.ServerTimeDiff, so until that is
 * set the elapsed time counts as zero.
 */
using System;
using System.Linq;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.Core.Extentions;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Main;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using static Meldabex.Core.ViewModels.Matches.Match.Sections.Info.InfoSectionViewModel;

namespace Meldabex.Core.ViewModels.Matches.Match.Sections.Info
{
    public class InfoSectionViewModel : BasePageViewModel
    {
        /// <summary>
        /// Allowed event types, worked out once per instance; SetEvents drops every event whose
        /// type is not in this array.
        /// </summary>
        private readonly EventType[] eventsForVisible;
        private readonly API.Models.Match _match;
        /// <summary>
        /// Stays null until SetMatchTime is called; while it is null and the match is live,
        /// GetMatchTimeState returns null and the previous clock text is kept.
        /// </summary>
        private MatchTime _matchTime;

        private string _timeState;
        private string _dateState;
        private MvxObservableCollection<EventItemViewModel> _events;

        /// <summary>
        /// Built anew by MatchViewModel on each load; timeState is the clock of the section it
        /// replaces, kept while a live match has no MatchTime yet. Winline is never given.
        /// </summary>
        public InfoSectionViewModel(API.Models.Match match, EventItemViewModel[] events, string timeState, AFBannerFrame adfox)
        {
            _match = match;
            // The event chips show the match events only: goals, cards, fouls, missed penalties.
            eventsForVisible = ((EventType[])Enum.GetValues(typeof(EventType))).Where(type => type.IsMatchEvent()).ToArray();

            HomeTeam = new TeamFrame(match.HomeTeam);
            OnTheRoadTeam = new TeamFrame(match.OnTheRoadTeam);
            IsOurTeamHomeMatch = match.IsOurTeamHomeMatch;
            TournamentName = match.TournamentName;
            Tour = match.Tour;
            Score = new ScoreFrame(match.Score, match.Status);
            Status = match.Status;
            Adfox = adfox;

            SetEvents(events);
            DateState = GetMatchDateState();
            // A null result means a live match with no MatchTime yet, so the clock text of the
            // replaced section is shown instead of a blank.
            TimeState = GetMatchTimeState() ?? timeState;
        }

        public void SetEvents(EventItemViewModel[] events)
        {
            // Replaces Events with a new collection instead of changing the old one, so bindings
            // get a single property change per call.
            events = events.Where(item => eventsForVisible.Contains(item.EventType))
                        .ToArray();

            Events = new MvxObservableCollection<EventItemViewModel>(events);
        }

        public string TimeState
        {
            get => _timeState;
            set => SetProperty(ref _timeState, value);
        }

        public string DateState 
        {
            get => _dateState;
            set => SetProperty(ref _dateState, value);
        }

        public TeamFrame HomeTeam { get; }

        public TeamFrame OnTheRoadTeam { get; }

        public bool IsOurTeamHomeMatch { get; set; }

        public string TournamentName { get; }

        public string Tour { get; }

        public ScoreFrame Score { get; }

        public MatchStatus Status { get; }

        public MvxObservableCollection<EventItemViewModel> Events
        {
            get => _events;
            private set => SetProperty(ref _events, value);
        }

        public WinlineViewModel Winline { get; }

        public AFBannerFrame Adfox { get; }

        /// <summary>
        /// Scheduled matches never show the event strip; it needs at least one filtered event and a
        /// live or finished match.
        /// </summary>
        public bool IsAvailableEvents => Events?.Count > 0 && (Status == MatchStatus.Live || Status == MatchStatus.Finished);

        public void SetMatchTime(MatchTime matchTime)
        {
            _matchTime = matchTime;
        }

        /// <summary>
        /// A null result leaves the last clock text in place, so a live match without a MatchTime
        /// keeps showing its old value.
        /// </summary>
        public void UpdateTimeState()
        {
            var matchTime = GetMatchTimeState();
            if (matchTime is not null)
                TimeState = matchTime;
        }

        /// <summary>
        /// Scheduled matches show the kickoff date in the culture's month-day pattern "M"; finished
        /// matches and every other status show upper-case resource text.
        /// </summary>
        private string GetMatchDateState()
        {
            return _match.Status switch
            {
                MatchStatus.Scheduled => _match.Date.ToString("M", AppSettings.SettingsCulture.DateTimeFormat),
                MatchStatus.Finished => MatchesResources.Finished.ToUpper(),
                _ => Resources.Global.GlobalResources.Now.ToUpper(),
            };
        }

        private string GetMatchTimeState()
        {
            // This check comes first, so the TimeType read below is reached for a live match only
            // when _matchTime is set.
            if (_matchTime is null && _match.Status == MatchStatus.Live)
                return null;

            if (_match.Status != MatchStatus.Live)
                return GetMatchTime(_match);

            switch (_matchTime.TimeType)
            {
                case TimeType.Default:
                    return GetMatchTime(_match);
                case TimeType.FirstHalfStarted:
                    // Elapsed time is clamped to 0–45 minutes, so 50 minutes after the start still
                    // shows 45:00.
                    return GetTimeString(new TimeSpan(0, 0, 0), new TimeSpan(0, 45, 0), GetCurrentMatchDuration(_matchTime));
                case TimeType.FirstHalfAdditional:
                    // The second half shifts the elapsed clock by 45 minutes, so 3 minutes in
                    // shows 48:00 and the display caps at 90:00.
                    return GetTimeString(new TimeSpan(0, 0, 0), new TimeSpan(0, 45, 0), GetCurrentMatchDuration(_matchTime), 45);
                case TimeType.SecondHalfAdditional:
                    // The first extra period starts at 90 and caps 15 minutes later, so 20 minutes
                    // elapsed still shows 105:00.
                    return GetTimeString(new TimeSpan(0, 0, 0), new TimeSpan(0, 15, 0), GetCurrentMatchDuration(_matchTime), 90);
                case TimeType.AdditionalEstra:
                    // The second extra period starts at 105 and caps at 120:00.
                    return GetTimeString(new TimeSpan(0, 0, 0), new TimeSpan(0, 15, 0), GetCurrentMatchDuration(_matchTime), 105);
                case TimeType.NextRoundScheduled:
                    return MatchesResources.Break.ToUpper();
                // Period types not listed here show a placeholder clock.
                default:
                    return "--:--";
            }
        }

        /// <summary>
        /// Clamps actualTime into [from, to] and then adds startMin, so the lower or upper bound is
        /// shifted the same way. For example, 7m30s with startMin 45 gives 52:30.
        /// </summary>
        private string GetTimeString(TimeSpan from, TimeSpan to, TimeSpan actualTime, int startMin = 0)
        {
            string FormatTime(TimeSpan time)
            {
                string format = "{0:D2}:{1:D2}";
                if (time.TotalMinutes >= 100)
                {
                    format = "{0:D3}:{1:D2}";
                }
                // Minutes come from TotalMinutes truncated, so whole hours roll into the minute
                // count: 1h05m20s prints 65:20.
                return string.Format(format, (int)time.TotalMinutes, time.Seconds);
            }

            if (actualTime < from)
            {
                from = from.Add(TimeSpan.FromMinutes(startMin));
                return FormatTime(from);
            }

            if (actualTime > to)
            {
                to = to.Add(TimeSpan.FromMinutes(startMin));
                return FormatTime(to);
            }

            actualTime = actualTime.Add(TimeSpan.FromMinutes(startMin));
            return FormatTime(actualTime);
        }

        private TimeSpan GetCurrentMatchDuration(MatchTime matchTime)
        {
            if (MainViewModel.ServerTimeDiff.HasValue)
            {
                // Elapsed time is the device clock moved by the server offset, minus the period
                // start; a start still in the future clamps to zero.
                var duration = (DateTime.Now + MainViewModel.ServerTimeDiff.Value).Subtract(matchTime.Start);
                return duration.TotalSeconds <= 0 ? new TimeSpan(0, 0, 0) : duration;
            }
            // With no server offset known, the clock stays at the start of the current period.
            return new TimeSpan(0, 0, 0);
        }

        /// <summary>
        /// Finished matches show the long date pattern "D"; other matches show the kickoff time as
        /// HH:mm, or an empty string when the kickoff is exactly 00:00.
        /// </summary>
        private string GetMatchTime(API.Models.Match match)
        {
            return _match.Status == MatchStatus.Finished
                ? match.Date.ToString("D", AppSettings.SettingsCulture.DateTimeFormat)
                : match.Date.Hour != 0 || match.Date.Minute != 0 ? match.Date.ToString("HH:mm") : string.Empty;
        }
    }
}
