/*
 * Represents one match row in the totalizator list, with team names, tournament and date, and the
 * user's predicted score. Edits to the score text write straight back into the wrapped Match
 * model's Score, which the page reads later to build bets. Every change rebuilds the combined
 * Score string.
 */
using MvvmCross.ViewModels;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Totalizator.Items
{
    public class TotalizatorMatchItemVM : MvxViewModel
    {
        string _score;
        string _homeTeamScore;
        string _onTheRoadTeamScore;

        internal API.Models.Match Model { get; }
        public string HomeTeamName { get; }
        public string OnTheRoadTeamName { get; }
        public string Title { get; }
        public string TournamentNameDate { get; }

        public string Score
        {
            get => _score;
            set => SetProperty(ref _score, value);
        }

        public string HomeTeamScore
        {
            get => _homeTeamScore;
            set
            {
                _homeTeamScore = value;
                RaisePropertyChanged(() => HomeTeamScore);

                // Text that parses, such as "2", sets that side's goals and creates Score if
                // needed. Text that doesn't parse, such as "-", clears that side only when Score
                // already exists.
                if (int.TryParse(value, out int goals))
                {
                    if (Model.Score != null) Model.Score.HomeTeam = new ScoreTeam { Goals = goals };
                    else Model.Score = new Score { HomeTeam = new ScoreTeam { Goals = goals } };
                }
                else if (Model.Score != null) Model.Score.HomeTeam = null;

                SetupScore();
            }
        }
        public string OnTheRoadTeamScore
        {
            get => _onTheRoadTeamScore;
            set
            {
                _onTheRoadTeamScore = value;
                RaisePropertyChanged(() => OnTheRoadTeamScore);

                if (int.TryParse(value, out int goals))
                {
                    if (Model.Score != null) Model.Score.OnTheRoadTeam = new ScoreTeam { Goals = goals };
                    else Model.Score = new Score { OnTheRoadTeam = new ScoreTeam { Goals = goals } };
                }
                else if (Model.Score != null) Model.Score.OnTheRoadTeam = null;

                SetupScore();
            }
        }

        public TotalizatorMatchItemVM(API.Models.Match model)
        {
            Model = model;
            HomeTeamName = model.HomeTeam.Name;
            // When goals are missing, the field shows an en dash, which fails int.TryParse if it
            // is written back.
            _homeTeamScore = model.Score?.HomeTeam?.Goals?.ToString() ?? "–";
            OnTheRoadTeamName = model.OnTheRoadTeam.Name;
            _onTheRoadTeamScore = model.Score?.OnTheRoadTeam?.Goals?.ToString() ?? "–";
            Title = HomeTeamName + " – " + OnTheRoadTeamName;
            // The date shows day, abbreviated month name and four-digit year in the app's settings
            // culture.
            TournamentNameDate = model.TournamentName + ", " + model.Date.ToString("dd MMM yyyy", AppSettings.SettingsCulture.DateTimeFormat);

            SetupScore();
        }

        void SetupScore()
        {
            // Both sides empty gives "–". Home 2 with away unset gives "2 : –", and both set to 2
            // and 1 gives "2 : 1".
            if (Model.Score == null || (Model.Score.HomeTeam == null && Model.Score.OnTheRoadTeam == null))
                Score = "–";
            else
                Score = (Model.Score.HomeTeam?.Goals == null ? "–" : Model.Score.HomeTeam.Goals.Value.ToString()) + " : "
                    + (Model.Score.OnTheRoadTeam?.Goals == null ? "–" : Model.Score.OnTheRoadTeam.Goals.Value.ToString());
        }
    }
}
