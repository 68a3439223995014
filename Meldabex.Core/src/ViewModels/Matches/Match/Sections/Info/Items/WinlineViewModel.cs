/*
 * Presents a match's betting odds and a free-bet button, built from the model's Winline data and
 * opened in the system browser through Xamarin.Essentials. The constructor copies every value
 * once, so later changes to model.Winline don't reach those properties. The two availability
 * checks read the model live and pick the block by match status: odds before the match, the other
 * during it.
 */
using System;
using MvvmCross.Commands;
using Xamarin.Essentials;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items
{
    public class WinlineViewModel
    {
        readonly API.Models.Match model;

        public WinlineViewModel(API.Models.Match model)
        {
            this.model = model;
            // Each copied value is null when Winline is null.
            Koef1 = model.Winline?.Koef1;
            Koef2 = model.Winline?.Koef2;
            Koef3 = model.Winline?.Koef3;
            KoefUrl = model.Winline?.KoefUrl;
            // ToUpper uses the current culture.
            FreebetText = model.Winline?.FreebetBtn?.Title?.ToUpper();
            FreebetUrl = model.Winline?.FreebetBtn?.Url;
            FreebetIcon = model.Winline?.FreebetBtn?.Icon;
            FreebetButtonCommand = new MvxCommand(OnFreebetButton);
            KoefButtonCommand = new MvxCommand(OnKoefButton);
        }

        public IMvxCommand FreebetButtonCommand;
        public IMvxCommand KoefButtonCommand;

        public bool IsEnabled { get; }

        public string Koef1 { get; }
        public string Koef2 { get; }
        public string Koef3 { get; }
        public string KoefUrl { get; }

        public string FreebetText { get; }
        public string FreebetUrl { get; }
        public string FreebetIcon { get; }

        /// <summary>
        /// This is true only when Winline data exists and the match status is Before.
        /// </summary>
        public bool IsAvailabelWinline => model.Winline != null && model.Status == MatchStatus.Before;
        /// <summary>
        /// This is true only when Winline data exists and the match status is Current.
        /// </summary>
        public bool IsAvalableTranslation => model.Winline != null && model.Status == MatchStatus.Current;

        void OnFreebetButton()
        {
            if (FreebetUrl.IsNullOrEmtpy()) return;
            // The task from OpenAsync isn't awaited, so the handler returns right away.
            Browser.OpenAsync(FreebetUrl);
        }

        void OnKoefButton()
        {
            if (KoefUrl.IsNullOrEmtpy()) return;
            Browser.OpenAsync(KoefUrl);
        }
    }
}
