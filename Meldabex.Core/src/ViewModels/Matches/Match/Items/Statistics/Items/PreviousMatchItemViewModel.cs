/*
 * Turns one past match into display frames. The date and tournament name are copied as given, each
 * side becomes a TeamFrame, and the score is wrapped in a ScoreFrame together with the match
 * status.
 */
using System;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Matches.Match.Items.Statistics.Items
{
    public class PreviousMatchItemViewModel : BaseItemViewModel
    {
        #region Constructor

        public PreviousMatchItemViewModel(Meldabex.API.Models.Match match)
        {
            MatchDate = match.MatchDate;
            TournamentName = match.TournamentName;
            HomeTeam = new TeamFrame(match.HomeTeam);
            OnTheRoadTeam = new TeamFrame(match.OnTheRoadTeam);
            Score = new ScoreFrame(match.Score, match.Status);
        }

        #endregion


        #region Properties

        public String MatchDate { get; }

        public String TournamentName { get; }

        public TeamFrame HomeTeam { get; }

        public TeamFrame OnTheRoadTeam { get; }

        public ScoreFrame Score { get; }		

        #endregion
    }
}
