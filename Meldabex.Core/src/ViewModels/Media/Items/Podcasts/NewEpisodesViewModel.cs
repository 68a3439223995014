/*
 * Full-screen list of new podcast episodes, opened by push navigation. Initialize loads the list
 * once by asking the manager and wrapping every episode in a row view model. Loading is set for
 * the whole call, including the error paths. A tap command navigates to an episode's detail screen
 * by its id.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Meldabex.API.Models.Podcasts;
using Meldabex.Core.Managers.Podcasts;
using Meldabex.Core.Models;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Core.ViewModels.Parameters;
using Acr.UserDialogs;
using System.Linq;
using ConnectionBase.Exceptions;

namespace Meldabex.Core.ViewModels.Media.Items.Podcasts
{
    public class NewEpisodesViewModel : BasePageViewModel
    {
        #region Fields

        private readonly IPodcastsManager podcastsManager;
        
        #endregion
        #region Commands

        private IMvxCommand _showEpisodeCommand;
        /// <summary>
        /// Created on first access and then reused, so bindings always get the same instance.
        /// </summary>
        public IMvxCommand ShowEpisodeCommand => _showEpisodeCommand ?? (_showEpisodeCommand =
                                              new MvxAsyncCommand<EpisodeItemViewModel>(OnShowEpisodeExecute));

        #endregion
        #region Constructor

        public NewEpisodesViewModel(IPodcastsManager podcastsManager)
        {
            this.podcastsManager = podcastsManager;

            // Marks this screen as pushed onto the navigation stack rather than shown modally.
            VmNavigationType = NavigationType.Push;

            Items = new MvxObservableCollection<EpisodeItemViewModel>();

        }

        #endregion

        #region Properties

        public MvxObservableCollection<EpisodeItemViewModel> Items { get; }

        #endregion 

        #region Async Method

        /// <summary>
        /// The navigation service awaits this, so the list is filled when the returned task ends.
        /// </summary>
        public override Task Initialize()
        {
            return LoadEpisodesAsync();
        }

        private async Task LoadEpisodesAsync()
        {
            try
            {
                Loading = true;

                // Cancelled through OnUnbindCTS when the view unbinds; the cancellation ends in
                // the general catch.
                var newEpisodes = await podcastsManager.LoadNewEpisodesAsync(OnUnbindCTS.Token);

                // Unlike the preview section, every returned episode is shown, not only the first
                // three.
                Items.SwitchTo(newEpisodes.Select(item => new EpisodeItemViewModel(item)));

            }
            catch (ConnectionException exception)
            {
                OnConnectionException(exception);
            }
            catch (Exception exception)
            {
                OnException(exception);
            }

            // Reached after either catch as well, because both handlers swallow the exception, so
            // the loading state always clears.
            Loading = !true;
        }

        /// <summary>
        /// Takes the tapped row from the command parameter and navigates using only its EpisodeId,
        /// so the detail screen loads its own data.
        /// </summary>
        private Task OnShowEpisodeExecute(EpisodeItemViewModel episodeItemVm)
        {
            return NavigationService.Navigate<MediaEpisodeViewModel, MediaEpisodeViewModelParameter>(
                   new MediaEpisodeViewModelParameter(episodeItemVm.EpisodeId));
        }


        #endregion
    }
}
