/*
 * Shows the launch screen while it preloads the closest match, the main banners and the news, then
 * opens MainViewModel. Start subscribes to DeeplinkMessage and runs the loading in the background.
 * Both paths share the OnUnbindCTS token. A deeplink cancels that token and navigates at once, and
 * the loading path then skips its own navigation. ViewDestroy ends the deeplink subscription.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Plugin.Messenger;
using Meldabex.Core.Messages;
using Meldabex.Core.Models;
using Meldabex.Core.ViewModels.Main;
using Meldabex.API.Services;
using ConnectionBase.Exceptions;
using System.Threading;

namespace Meldabex.Core.ViewModels.AnimatedLaunchScreen
{
    public class AnimatedLaunchScreenViewModel : BasePageViewModel
    {
        #region -- Fields --

        protected IMatchesService MatchesApiService { get; }

        protected IBannersService BannersApiService { get; }

        protected INewsService NewsApiService { get; }

        /// <summary>
        /// Holds the DeeplinkMessage subscription from Start until ViewDestroy disposes it.
        /// </summary>
        private MvxSubscriptionToken _deeplinkToken;

        #endregion

        #region -- Constructor --

        public AnimatedLaunchScreenViewModel(
            IMatchesService matchesService,
            IBannersService bannersApiService,
            INewsService newsApiService)
        {
            MatchesApiService = matchesService;
            BannersApiService = bannersApiService;
            NewsApiService = newsApiService;

            VmNavigationType = NavigationType.ClearAndPush;
        }

        #endregion

        #region -- Private helpers --

        /// <summary>
        /// Loads one source at a time, in a fixed order. Each loader catches its own exceptions, so
        /// a failed load does not stop the ones after it.
        /// </summary>
        private async Task LoadFullContent()
        {
            var cancellationToken = OnUnbindCTS.Token;

            await LoadClosestMatchInfo(cancellationToken).ConfigureAwait(false);
            await LoadMainBanners(cancellationToken).ConfigureAwait(false);
            await LoadNews(cancellationToken).ConfigureAwait(false);

            // The delay is not given the token, so it runs for its full three seconds even after a
            // deeplink. Only the check below stops a second navigation.
            await Task.Delay(3000);

            // After OnDeeplinkMessage has cancelled the token, MainViewModel has already been
            // shown.
            if (!OnUnbindCTS.IsCancellationRequested)
            {
                ShowViewModel<MainViewModel>();
            }
        }

        private async Task LoadMainBanners(CancellationToken cancellationToken)
        {
            try
            {
                await BannersApiService.LoadMainBanners(cancellationToken);
            }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception e)
            {
                OnException(e);
            }
        }

        private async Task LoadClosestMatchInfo(CancellationToken cancellationToken)
        {
            try
            {
                await MatchesApiService.LoadClosestMatch(cancellationToken);
            }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception e)
            {
                OnException(e);
            }
        }

        private async Task LoadNews(CancellationToken cancellationToken)
        {
            try
            {
                await NewsApiService.LoadNewsInCategory(null, 0, 3, cancellationToken);
            }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception e)
            {
                OnException(e);
            }
        }

        /// <summary>
        /// Cancelling first passes the cancellation to any load still running and makes
        /// LoadFullContent skip its final navigation.
        /// </summary>
        private void OnDeeplinkMessage(DeeplinkMessage msg)
        {
            OnUnbindCTS.Cancel();
            ShowViewModel<MainViewModel>();
        }

        #endregion

        #region -- MvxViewModel implementation --

        public override void Start()
        {
            base.Start();

            _deeplinkToken = Messenger.Subscribe<DeeplinkMessage>(OnDeeplinkMessage);
            // If the token is already cancelled when Task.Run is called, LoadFullContent never
            // starts.
            Task.Run(LoadFullContent, OnUnbindCTS.Token);
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // The token is set to null after disposal, so a repeated ViewDestroy does not dispose
            // it twice.
            if (_deeplinkToken != null)
            {
                _deeplinkToken.Dispose();
                _deeplinkToken = null;
            }

            base.ViewDestroy(viewFinishing);
        }

        #endregion
    }
}
