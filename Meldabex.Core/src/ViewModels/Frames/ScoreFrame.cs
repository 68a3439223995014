/*
 * Turns a match score model into bindable score text, a goal list for each team and a winner flag.
 * Everything is computed once in the constructor from the model and the match status. A null model
 * or missing team data gives dashes and empty goal lists.
 */
using System.Linq;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.Matches.Match.Items;

namespace Meldabex.Core.ViewModels.Frames
{
    public class ScoreFrame : BaseItemViewModel
    {

        /// <summary>
        /// Nobody and Undefined share the value of None, and First and Second share the values of
        /// HomeTeam and OnTheRoadTeam, so each alias compares equal to its counterpart.
        /// </summary>
        public enum WinType
        {
            None = 0,
            HomeTeam = 1,
            OnTheRoadTeam = 2,
            Nobody = None,
            Undefined = None,
            First = HomeTeam,
            Second = OnTheRoadTeam
        }

        string _homeTeamScore;
        public string HomeTeamScore
        {
            get => _homeTeamScore;
            set
            {
                _homeTeamScore = value;
                RaisePropertyChanged(() => HomeTeamScore);
            }
        }

        public MvxObservableCollection<MatchGoalItemViewModel> HomeTeamGoals { get; }

        string _onTheRoadTeamScore;
        public string OnTheRoadTeamScore
        {
            get => _onTheRoadTeamScore;
            set
            {
                _onTheRoadTeamScore = value;
                RaisePropertyChanged(() => OnTheRoadTeamScore);
            }
        }

        public MvxObservableCollection<MatchGoalItemViewModel> OnTheRoadTeamGoals { get; }

        WinType win;
        public WinType Win
        {
            get => win;
            set
            {
                SetProperty(ref win, value);
            }
        }

        internal Score Model { get; private set; }

        public ScoreFrame(Score model, MatchStatus status)
        {
            Model = model;

            var homeGoals = model?.HomeTeam?.Goals ?? 0;
            var onTheRoadGoals = model?.OnTheRoadTeam?.Goals ?? 0;

            // A winner is set only for a completed match, and a missing goal count is taken as 0.
            // A completed 2–1 gives HomeTeam, 1–1 gives None, and any score before completion
            // gives None.
            Win = status == MatchStatus.Complete ? (homeGoals == onTheRoadGoals ? WinType.None : (homeGoals > onTheRoadGoals ? WinType.HomeTeam : WinType.OnTheRoadTeam)) : WinType.None;            

            // A missing goal count shows as a dash rather than 0, unlike in the winner calculation
            // above.
            HomeTeamScore = model?.HomeTeam?.Goals?.ToString() ?? "–";
            OnTheRoadTeamScore = model?.OnTheRoadTeam?.Goals?.ToString() ?? "–";

            HomeTeamGoals = new MvxObservableCollection<MatchGoalItemViewModel>();
            OnTheRoadTeamGoals = new MvxObservableCollection<MatchGoalItemViewModel>();

            // The boolean passed to each goal item is true for home goals and false for away
            // goals.
            if (model?.HomeTeam?.Players != null)
            {
                HomeTeamGoals.ReplaceWith(model.HomeTeam.Players.Select(x => new MatchGoalItemViewModel(x.Minute, x.Surname, true)));
            }

            if (model?.OnTheRoadTeam?.Players != null)
            {
                OnTheRoadTeamGoals.ReplaceWith(model.OnTheRoadTeam.Players.Select(x => new MatchGoalItemViewModel(x.Minute, x.Surname, false)));
            }
        }
    }

}
