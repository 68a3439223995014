/*
 * Builds the score row at the top of a match info page from one match model. It derives a title
 * line, a frame for each team, a score frame and a live flag once in the constructor.
 */
using static System.StringExtentionsMethods;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.Frames;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Info.Items {
    public class InfoScoreItemVM : BaseViewModel {
        /// <summary>
        /// Holds the match the row was built from. Nothing here recomputes the row from it, so each
        /// page reload builds a new row instead.
        /// </summary>
        internal Meldabex.API.Models.Match Model { get; private set; }

        #region Properties

        public string Title { get; private set; }

        public TeamFrame HomeTeam { get; }

        public TeamFrame OnTheRoadTeam { get; }

        public ScoreFrame Score { get; private set; }

        public bool Online { get; private set; }

        public bool IsDark { get; set; }

        #endregion Properties

        /// <summary>
        /// Live status switches on the online marker of the score row.
        /// </summary>
        public InfoScoreItemVM(Meldabex.API.Models.Match model) {
            Model = model;

            Online = model.Status == MatchStatus.Live;
            // Tournament and tour are added only when present, for example "01.09.2024, 19:00,
            // League, Round 5".
            Title = model.Date.ToString("dd.MM.yyyy, HH:mm", AppSettings.SettingsCulture.DateTimeFormat) +
                    (model.TournamentName.IsNullOrEmtpy() ? string.Empty : ", " + model.TournamentName) +
                    (model.Tour.IsNullOrEmtpy() ? string.Empty : ", " + model.Tour);

            HomeTeam = new TeamFrame(model.HomeTeam);
            OnTheRoadTeam = new TeamFrame(model.OnTheRoadTeam);
            // The score frame receives the match status along with the score.
            Score = new ScoreFrame(model.Score, model.Status);
        }
    }
}
