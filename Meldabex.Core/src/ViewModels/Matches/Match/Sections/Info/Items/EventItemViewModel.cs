/*
 * Turns one MatchEvent into values ready for display: minute text with an apostrophe, optional
 * stoppage-time text, numbers and score that fall back to zero, and a social-network sub-model
 * only when the event carries that data. The second constructor also records which side the event
 * belongs to.
 */
using Meldabex.API.Models;
using Meldabex.Core.Extentions;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items
{
    public class EventItemViewModel : BaseItemViewModel
    {
        public EventItemViewModel(MatchEvent matchEvent)
        {
            IsOurTeam = matchEvent.IsOurTeam;
            // A missing minute becomes "0'"; 45 becomes "45'".
            Minute = $"{matchEvent.Minute.GetValueOrDefault()}'";
            // Null and zero both leave AdditionalMinutes null, so no "+0" is shown; 3 becomes
            // "+3".
            if (matchEvent.AdditionalMinutes is not null && matchEvent.AdditionalMinutes != 0)
            {
                AdditionalMinutes = string.Format("+{0}", matchEvent.AdditionalMinutes);
            }
            IconBase64 = matchEvent.Icon;
            Text = matchEvent.Text;
            EventType = matchEvent.EventType;
            PlayerNumber = matchEvent.PlayerNumber.GetValueOrDefault();
            SubPlayerNumber = matchEvent.SubPlayerNumber.GetValueOrDefault();
            // A missing score gives 0 for both teams.
            HomeTeamScore = matchEvent.Score?.HomeTeam ?? 0;
            OnTheRoadTeamScore = matchEvent.Score?.OnTheRoadTeam ?? 0;
            PlayerPhoto = matchEvent.PlayerPhoto;
            ImageUrl = matchEvent.ImageUrl;
            Title = matchEvent.Title;
            ShowOnTimeline = matchEvent.ShowOnTimeline;
            Link = matchEvent.HrefLink;

            // Otherwise SocialNetworkSection stays null, and views have to check for it.
            if (matchEvent.SocialNetworkData is not null)
                SocialNetworkSection = new SocialNetworkSectionViewModel(matchEvent.SocialNetworkData);
        }

        /// <summary>
        /// With the one-argument constructor, IsHomeTeam is always false.
        /// </summary>
        public EventItemViewModel(MatchEvent matchEvent, bool isHomeTeam) : this(matchEvent)
        {
            IsHomeTeam = isHomeTeam;
        }

        public bool IsHomeTeam { get; }

        public bool IsOurTeam { get; }

        public string Minute { get; }

        public string AdditionalMinutes { get; set; }

        public string IconBase64 { get; }

        public string Title { get; }

        public string Text { get; }

        public EventType EventType { get; }

        public int PlayerNumber { get; }

        public string PlayerPhoto { get; }

        public int SubPlayerNumber { get; }

        public int HomeTeamScore { get; set; }

        public int OnTheRoadTeamScore { get; set; }

        public string ImageUrl { get; }

        public bool IsGoalType => EventType.IsGoalEvent();

        public bool ShowOnTimeline { get; }

        public string Link { get; }

        public SocialNetworkSectionViewModel SocialNetworkSection { get; }
    }
}
