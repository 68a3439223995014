/*
 * Presents an upcoming match on the closest-match card, with buy-tickets and TV-broadcast actions.
 * Its size is chosen from the Winline coefficient and stadium-button flags of the base class.
 * OnSizeChanged then sets the logo, freebet and stretch flags for the size actually given. Ticket
 * purchase first resolves the real ticket URL through TicketsHelper, then opens it in an in-app
 * web screen with a header.
 */
using Meldabex.Core.Services;
using Meldabex.API.Models;
using Meldabex.Core.Extentions;
using Meldabex.Core.Helpers;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Main;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.ViewModels.Web;
using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Meldabex.Core.Resources.Menu;

namespace Meldabex.Core.ViewModels.Main.Items.ClosestMatch
{
    public class ClosestMatchBeforeGameItemVm : BaseNotFinishedClosestMatchItemVm
    {
        private bool isWinlineFreebetSmall;
        private bool isWinlineFreebetBig;
        private bool isMeldabexLogoVisible;

        public ClosestMatchBeforeGameItemVm(
            IDeeplinkNavigationVmService deeplinkNavigationVmService,
            ISessionService sessionService) : base(deeplinkNavigationVmService, sessionService)
        {
            BuyTicketsCommand = new MvxAsyncCommand(DoBuyTickets);
            TvBroadcastCommand = new MvxCommand(DoTvBroadcast);
        }

        /// <summary>
        /// Reads MatchModel without a null check, so it is only meaningful after a match model has
        /// been set.
        /// </summary>
        public bool TicketsAvailable => !string.IsNullOrEmpty(MatchModel.BuyTicketsUrl);

        public string BuyTicketsTitle => MainResources.BuyTickets.ToUpper();

        public bool TranslationsAvailable => !string.IsNullOrEmpty(MatchModel.VideoBroadcastUrl);

        public string TranslationsTitle => MatchesResources.TranslationsText.ToUpper();

        /// <summary>
        /// The button row is shown if either the ticket or the broadcast link exists.
        /// </summary>
        public bool IsBuyTicketButtonsViewVisible => TranslationsAvailable || TicketsAvailable;

        /// <summary>
        /// Constant false. Every freebet flag set in OnSizeChanged therefore ends up false, and the
        /// freebet term never hides the logo.
        /// </summary>
        private bool IsWinlineFreebetVisible => false;

        public bool IsWinlineFreebetSmall
        {
            get => isWinlineFreebetSmall;
            set => SetProperty(ref isWinlineFreebetSmall, value);
        }

        public bool IsWinlineFreebetBig
        {
            get => isWinlineFreebetBig;
            set => SetProperty(ref isWinlineFreebetBig, value);
        }

        public bool IsMeldabexLogoVisible
        {
            get => isMeldabexLogoVisible;
            set => SetProperty(ref isMeldabexLogoVisible, value);
        }

        public bool IsWinlineStretchable { get; private set; }

        /// <summary>
        /// Large is requested only when both the Winline coefficient and the stadium buttons are
        /// shown. Any other case asks for Small, so this card never requests Medium itself.
        /// </summary>
        public override ClosestMatchSize GetRequiredSize()
        {
            if (IsWinlineKoefVisible && HasStadiumButtons)
            {
                return ClosestMatchSize.Large;
            }

            return ClosestMatchSize.Small;
        }

        public IMvxCommand TvBroadcastCommand { get; }

        public IMvxCommand BuyTicketsCommand { get; }

        protected override string GetMatchDateString()
        {
            return MatchModel.MatchDate;
        }

        protected override string GetMatchTimeString()
        {
            return MatchModel.Date.TimeToString();
        }

        /// <summary>
        /// Each size decides what fills the free space. On Large, stadium buttons hide the logo. On
        /// Medium, either stadium buttons or the coefficient hide it. On other sizes, only the
        /// coefficient hides it. IsWinlineStretchable is set only for Medium and smaller sizes and
        /// keeps its previous value on Large.
        /// </summary>
        protected override void OnSizeChanged(ClosestMatchSize closestMatchSize)
        {
            base.OnSizeChanged(closestMatchSize);

            switch (closestMatchSize)
            {
                case ClosestMatchSize.Large:
                    IsMeldabexLogoVisible = !HasStadiumButtons && !IsWinlineFreebetVisible;

                    IsWinlineFreebetBig = IsWinlineFreebetVisible;
                    break;

                case ClosestMatchSize.Medium:
                    IsMeldabexLogoVisible = !HasStadiumButtons
                                      && !IsWinlineFreebetVisible
                                      && !IsWinlineKoefVisible;

                    IsWinlineFreebetSmall = IsWinlineFreebetVisible;
                    IsWinlineStretchable = IsWinlineKoefVisible;
                    break;

                default:
                    IsMeldabexLogoVisible = !IsWinlineKoefVisible && !IsWinlineFreebetVisible;

                    IsWinlineFreebetSmall = IsWinlineFreebetVisible;
                    IsWinlineStretchable = IsWinlineKoefVisible;
                    break;
            }
        }

        /// <summary>
        /// Silently ignores a missing match or an empty broadcast URL.
        /// </summary>
        private void DoTvBroadcast()
        {
            if (!string.IsNullOrEmpty(MatchModel?.VideoBroadcastUrl))
                DeeplinkNavigationVmService.NavigateTo(MatchModel.VideoBroadcastUrl);
        }

        /// <summary>
        /// Stops early when the match has no ticket URL. TicketsHelper receives OnException to
        /// report errors while it resolves the final link. The web screen is pushed titled with the
        /// upper-cased tickets menu text.
        /// </summary>
        private async Task DoBuyTickets()
        {
            var url = MatchModel?.BuyTicketsUrl;

            if (url.IsNullOrEmtpy())
            {
                return;
            }

            var ticketHref = await TicketsHelper.GetTicketsUrl(url, OnException);

            await NavigationService.Navigate<WebWithHeaderViewModel>(new WebBundle(
                NavigationType.Push, ticketHref, MenuResources.Tickets.ToUpper(), false));
        }
    }
}
