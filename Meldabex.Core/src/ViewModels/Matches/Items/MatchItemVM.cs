/*
 * Builds a per-match view model from an API match, deriving visibility flags from its status and
 * URLs and copying betting coefficients and freebet button data. Each command is created on first
 * access and cached, and when run raises CommandHandled with the match model and a command type,
 * so the subscriber decides what to do. The TV broadcast command first sends an analytics event
 * tagged with platform and language, then raises the same event. MatchCommandEventArgs carries the
 * model and command type to subscribers.
 */
using MvvmCross.Commands;
using MvvmCross;
using System;
using System.Collections.Generic;
using Meldabex.API.Models;
using Meldabex.Core.Models;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.Services;
using Meldabex.Core.Services.Analytics;
using Meldabex.Core.ViewModels.Main.Items;

namespace Meldabex.Core.ViewModels.Matches.Items
{
    using Match = Meldabex.API.Models.Match;

    public class MatchItemVM : ComingMatchItemVm, IMatchItemVM
    {
        private IMvxCommand _ticketsCommand;
        private IMvxCommand _tvBroadcastcommand;
        private IMvxCommand _videoReviewCommand;
        private IMvxCommand _winlineCommand;
        private IMvxCommand _winlineKoefCommand;
        private IMvxCommand _settingsCommand;
        /// <summary>
        /// Every command raises this event; with no subscriber attached, running a command does
        /// nothing.
        /// </summary>
        internal EventHandler<MatchCommandEventArgs> CommandHandled;

        /// <summary>
        /// The null-coalescing assignment creates the command once and returns the cached instance
        /// afterwards, so bindings always see the same object.
        /// </summary>
        public IMvxCommand TicketsCommand => _ticketsCommand ??
                                             (_ticketsCommand =
                                                 new MvxCommand(() => CommandHandled?.Invoke(this, new MatchCommandEventArgs(Model, MatchCommandType.Tickets))));
        public IMvxCommand TvBroadcastCommand => _tvBroadcastcommand ??
                                                 (_tvBroadcastcommand = new MvxCommand(GoToTvBroadcast));
        public IMvxCommand VideoReviewCommand => _videoReviewCommand ??
                                                 (_videoReviewCommand = new MvxCommand(() => CommandHandled?.Invoke(this, new MatchCommandEventArgs(Model, MatchCommandType.VideoReview))));
        public IMvxCommand WinlineCommand => _winlineCommand ??
                                             (_winlineCommand = new MvxCommand(() => CommandHandled?.Invoke(this, new MatchCommandEventArgs(Model, MatchCommandType.Winline))));
        public IMvxCommand WinlineKoefCommand => _winlineKoefCommand ??
                                             (_winlineKoefCommand = new MvxCommand(() => CommandHandled?.Invoke(this, new MatchCommandEventArgs(Model, MatchCommandType.WinlineKoef))));
        public IMvxCommand SettingsCommand => _settingsCommand ??
                                             (_settingsCommand = new MvxCommand(() => CommandHandled?.Invoke(this, new MatchCommandEventArgs(Model, MatchCommandType.Setgtings))));

        public string Id { get; }

        public DateTimeOffset Date { get; }

        public bool TicketsAvailable { get; }

        public bool TranslationsAvailable { get; }

        public bool IsOurTeamHomeMatch { get; }

        public bool Active { get; }

        public bool ShowVideoReview { get; }

        /// <summary>
        /// Unlike the read-only flags above, these four have setters, so they can change after
        /// construction; HideButtonsView is not set in this class.
        /// </summary>
        public bool ShowMatchRemainderView { get; set; }
        public bool ShowWinlineView { get; set; }
        public bool ShowTwoTicketsView { get; set; }
        public bool HideButtonsView { get; set; }

        public string VideoReviewText => MatchesResources.VideoReview;

        public string RemainderText => MatchesResources.RemainderText;

        public string BuyTicketsText => Resources.Main.MainResources.BuyTickets;

        public string TranslationsText => MatchesResources.TranslationsText;

        public string FreebetText { get; }

        public string FreebetIcon { get; }

        public string Koef1 { get; }

        public string Koef2 { get; }

        public string Koef3 { get; }

        public string Koef1Info => MatchesResources.WinlineKoef1;

        public string Koef2Info => MatchesResources.WinlineKoef3;

        public string Koef3Info => MatchesResources.WinlineKoef2;

        public AFItemType ItemType => AFItemType.Content;

        /// <summary>
        /// The commands read Model, which comes from the base class that receives this model.
        /// </summary>
        public MatchItemVM(Match model) : base(model)
        {
            Id = model.Id;
            Date = model.Date;
            // Tickets and translations both need an upcoming match and a non-empty URL; for
            // example, an upcoming match with a null BuyTicketsUrl gets false.
            TicketsAvailable = model.Status == MatchStatus.Upcoming && !string.IsNullOrEmpty(model.BuyTicketsUrl);
            TranslationsAvailable = model.Status == MatchStatus.Upcoming && !string.IsNullOrEmpty(model.VideoBroadcastUrl);
            IsOurTeamHomeMatch = model.IsOurTeamHomeMatch;
            Active = model.Active;
            // Video review instead needs a completed match and a non-empty TranslationsUrl.
            ShowVideoReview = model.Status == MatchStatus.Complete && !string.IsNullOrEmpty(model.TranslationsUrl);
            // The Winline block shows only for upcoming matches that carry Winline data.
            ShowWinlineView = (model.Winline != null && model.Status == MatchStatus.Upcoming);
            ShowMatchRemainderView = model.Status == MatchStatus.Upcoming;
            // This must run after the two flags above, since it is true when either tickets or
            // translations are available.
            ShowTwoTicketsView = TicketsAvailable || TranslationsAvailable;

            //Winline
            Koef1 = model.Winline?.Koef1;
            // These null-conditional reads give null when the match has no Winline data.
            Koef2 = model.Winline?.Koef2;
            Koef3 = model.Winline?.Koef3;

            // The title is upper-cased, and a null at any step of the chain gives null instead of
            // throwing.
            FreebetText = model.Winline?.FreebetBtn?.Title?.ToUpper();
            FreebetIcon = model.Winline?.FreebetBtn?.Icon;
        }

        private void GoToTvBroadcast()
        {
            // Services are resolved from the MvvmCross IoC container at tap time, so they must be
            // registered before this command runs.
            var platorm = Mvx.IoCProvider.Resolve<IDeviceService>().Platform;
            // iPhone and iPad both map to the iOS tag, and any other platform is reported as
            // Android.
            var platformString = platorm == PlatformType.iPhone || platorm == PlatformType.iPad ? "tap_button_ios" : "tap_button_android";
            // Any culture other than Russian is reported as English.
            var language = AppSettings.SettingsCulture.IsRussianLanguage() ? "tap_button_rus" : "tap_button_eng";
            Mvx.IoCProvider.Resolve<IFirebaseAnalytics>().SendEvent("tap_button", new Dictionary<string, string>()
            {
                { "event_name", "tap_button" },
                { "tap_button_type_app", "tap_button_remind_translation" },
                { "tap_button_os", platformString },
                { "tap_button_language", language },
            });
            // The handler is raised only after the analytics call returns, carrying the
            // TvBroadcast type.
            CommandHandled?.Invoke(this, new MatchCommandEventArgs(Model, MatchCommandType.TvBroadcast));

        }
    }

    /// <summary>
    /// This class has default internal accessibility, so it is not visible outside the assembly.
    /// </summary>
    class MatchCommandEventArgs : EventArgs
    {
        public Match Model { get; }
        /// <summary>
        /// This tells subscribers which command fired, so a single handler can dispatch on it.
        /// </summary>
        public MatchCommandType Which { get; }

        public MatchCommandEventArgs(Match model, MatchCommandType which)
        {
            Which = which;
            Model = model;
        }
    }
}
