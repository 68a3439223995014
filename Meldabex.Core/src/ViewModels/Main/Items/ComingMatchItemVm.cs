/*
 * Builds display texts for an upcoming-match list item from a Match in its constructor. These are
 * a long title, a short title, kickoff time and date, tournament fields, the team and score
 * frames, and an in-game flag. The date follows the settings culture. Russian uses custom month
 * abbreviations, and other years show the full date.
 */
using MvvmCross.Commands;
using Plugin.Settings.Abstractions;
using Xamarin.Essentials;
using Meldabex.API.Models;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Frames;
using System;
using System.Globalization;
using Microsoft.AppCenter.Crashes;

namespace Meldabex.Core.ViewModels.Main.Items
{
    public class ComingMatchItemVm : BasePageViewModel
    {
        private string matchTime;
        private string matchDate;
        private string tournamentName;
        private string tournamentStage;

        internal Match Model { get; private set; }
        public string Title { get; private set; }
        public string ShortTitle { get; }
        public TeamFrame HomeTeam { get; }
        public TeamFrame OnTheRoadTeam { get; }
        public ScoreFrame Score { get; private set; }

        public bool InGame { get; }

        public string MatchTime
        {
            get => matchTime;
            set => SetProperty(ref matchTime, value);
        }

        public string MatchDate
        {
            get => matchDate;
            set => SetProperty(ref matchDate, value);
        }

        public string TournamentName
        {
            get => tournamentName;
            set => SetProperty(ref tournamentName, value);
        }

        public string TournamentStage
        {
            get => tournamentStage;
            set => SetProperty(ref tournamentStage, value);
        }

        public ComingMatchItemVm(Match model)
        {
            Model = model;

            // The long title is the lowercased date, with the time only when the kickoff is not
            // midnight. The tournament name and tour are then appended, each after a comma, and
            // each only when present.
            Title = model.Date.ToString(
                        model.Date.Hour != 0 || model.Date.Minute != 0 ? "dd MMMM yyyy, HH:mm" : "dd MMMM yyyy",
                        AppSettings.SettingsCulture.DateTimeFormat)
                        .ToLowerInvariant()
                    + (model.TournamentName.IsNullOrEmtpy() ? string.Empty : $", {model.TournamentName}")
                    + (model.Tour.IsNullOrEmtpy() ? string.Empty : $", {model.Tour}")
                ;

            // The short title joins time, tournament and tour with commas only between present
            // parts. Midnight with tournament "Cup" and tour "Final" gives "Cup, Final".
            ShortTitle = model.Date.Hour != 0 || model.Date.Minute != 0 ? $"{model.Date:HH:mm}" : string.Empty;
            ShortTitle += (model.TournamentName.IsNullOrEmtpy() ? string.Empty
                : (ShortTitle.IsNullOrEmpty() ? "" : ", ") + model.TournamentName);
            ShortTitle += (model.Tour.IsNullOrEmtpy() ? string.Empty
                : (ShortTitle.IsNullOrEmpty() ? "" : ", ") + model.Tour);

            MatchTime = model.Date.Hour != 0 || model.Date.Minute != 0 ? $"{model.Date:HH:mm}" : string.Empty;

            // Only the year matters here. A match this year uses the server-provided date text
            // when there is one. A match in any other year always gets the full "dd MMMM yyyy"
            // date.
            if (model.Date.Year == DateTimeOffset.Now.Year)
            {
                if (string.IsNullOrEmpty(model.MatchDate))
                {
                    if (AppSettings.SettingsCulture.IsRussianLanguage())
                    {
                        try
                        {
                            // The culture is cloned so the shared settings culture keeps its own
                            // month names.
                            var cultureInfo = AppSettings.SettingsCulture.Clone() as CultureInfo;
                            // The custom abbreviated month set has 13 entries, with an empty last
                            // entry, because the property needs an array that long.
                            cultureInfo.DateTimeFormat.AbbreviatedMonthNames =
                                new[]
                                {
                                    "ЯНВ", "ФЕВ", "МАР", "АПР", "МАЯ", "ИЮН", "ИЮЛ", "АВГ", "СЕН", "ОКТ", "НОЯ",
                                    "ДЕК", ""
                                };

                            MatchDate = model.Date.ToString("dd MMM, ddd", cultureInfo.DateTimeFormat);
                        }
                        catch (Exception e)
                        {
                            // Any failure while building the custom format is reported to App
                            // Center. The date is then formatted with the unmodified settings
                            // culture.
                            Crashes.TrackError(e);
                            MatchDate = model.Date.ToString("dd MMM, ddd", AppSettings.SettingsCulture.DateTimeFormat);
                        }
                    }
                    else
                    {
                        MatchDate = model.Date.ToString("dd MMM, ddd", AppSettings.SettingsCulture.DateTimeFormat);
                    }
                }
                else
                {
                    MatchDate = model.MatchDate;
                }
            }
            else
            {
                MatchDate = model.Date.ToString("dd MMMM yyyy", AppSettings.SettingsCulture.DateTimeFormat);
            }


            TournamentName = model.TournamentName;
            TournamentStage = model.Tour;

            HomeTeam = new TeamFrame(model.HomeTeam);
            OnTheRoadTeam = new TeamFrame(model.OnTheRoadTeam);
            Score = new ScoreFrame(model.Score, model.Status);
            // Only the stored status counts here. There is no live timing.
            InGame = model.Status == MatchStatus.InProgress;
        }
    }
}
