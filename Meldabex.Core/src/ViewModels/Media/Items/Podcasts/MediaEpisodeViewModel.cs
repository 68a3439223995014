/*
 * Shows one podcast episode. On initialization it loads the episode by the id stored in Prepare,
 * builds its item view model and timeline rows, and then asks the manager whether the episode is
 * in the selected list to set the toggle button. Both action buttons send their clicks to one
 * handler. That handler runs the add, remove or share step and then queries the selected state
 * again, so the toggle is synced after each click. The show-all command opens the parent podcast
 * screen using the loaded episode's podcast id.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using Meldabex.Core.Managers.Podcasts;
using Meldabex.Core.Models;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Core.ViewModels.Parameters;
using MvxAsyncCommand = MvvmCross.Commands.MvxAsyncCommand;

namespace Meldabex.Core.ViewModels.Media.Items.Podcasts
{
    public class MediaEpisodeViewModel : BasePageViewModel<MediaEpisodeViewModelParameter>
    {
        #region BackingFields

        private readonly IPodcastsManager podcastsManager;
        /// <summary>
        /// Set in Prepare and passed to every manager call, so Initialize relies on Prepare having
        /// run first.
        /// </summary>
        private int episodeId;
        private EpisodeItemViewModel episode;
        /// <summary>
        /// Starts true, so the timeline counts as empty unless loading finds a non-null timeline.
        /// </summary>
        private bool isEmptyTimeLine = true;

        #endregion

        #region Ctor

        public MediaEpisodeViewModel(IPodcastsManager podcastsManager)
        {
            this.podcastsManager = podcastsManager;

            VmNavigationType = NavigationType.Push;

            TimeLineItems = new MvxObservableCollection<EpisodeTimeLineItemViewModel>();

            // The first button is created as AddToSelected, and CheckButtons later switches its
            // type between AddToSelected and DeleteFromSelected. The Share button keeps its type.
            // Both buttons pass their current type to ButtonClickAsync.
            Actions = new MvxObservableCollection<MediaPodcastButtonItemViewModel>
            {
                new MediaPodcastButtonItemViewModel(TypeEpisodeButtonEnum.AddToSelected, ButtonClickAsync),
                new MediaPodcastButtonItemViewModel(TypeEpisodeButtonEnum.Share, ButtonClickAsync)
            };

            ShowAllEpisodesCommand = new MvxAsyncCommand(ShowAllEpisodesAsync);
        }

        #endregion

        #region Commands

        public ICommand ShowAllEpisodesCommand { get; }

        #endregion

        #region Properties

        public EpisodeItemViewModel Episode
        {
            get => episode;
            set => SetProperty(ref episode, value);
        }

        public bool IsEmptyTimeLine
        {
            get => isEmptyTimeLine;
            set => SetProperty(ref isEmptyTimeLine, value);
        }

        public MvxObservableCollection<EpisodeTimeLineItemViewModel> TimeLineItems { get; }

        public MvxObservableCollection<MediaPodcastButtonItemViewModel> Actions { get; }

        #endregion

        #region IVmLifeCycle implementation

        public override void Prepare(MediaEpisodeViewModelParameter parameter)
        {
            base.Prepare(parameter);
            this.episodeId = parameter.EpisodeId;
        }

        public override async Task Initialize()
        {
            // Loading stays true across both the episode load and the selected-state check. Each
            // step catches its own errors, so Loading is reset even when they fail.
            Loading = true;
            await LoadDataAsync();
            await CheckButtons();
            Loading = false;
        }

        #endregion

        private async Task LoadDataAsync()
        {
            try
            {
                var episode = await podcastsManager.LoadEpisodeAsync(this.episodeId, OnUnbindCTS.Token);

                Episode = new EpisodeItemViewModel(episode, true);

                // A null timeline leaves IsEmptyTimeLine at its initial true and TimeLineItems
                // empty.
                if (episode.TimeLine != null)
                {
                    IsEmptyTimeLine = false;

                    // SwitchTo replaces the whole content of the collection with one row per
                    // timeline entry.
                    TimeLineItems.SwitchTo(
                        episode.TimeLine.Select(item => new EpisodeTimeLineItemViewModel(item)));
                }
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                this.OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                this.OnException(ex);
            }
        }

        #region Private methods
        
        /// <summary>
        /// Before the episode loads, or after a failed load, Episode is null and the command does
        /// nothing. Otherwise it opens the podcast screen for Episode.PodcastId.
        /// </summary>
        private Task ShowAllEpisodesAsync()
            => Episode == null
                ? Task.CompletedTask
                : NavigationService.Navigate<MediaPodcastViewModel, MediaPodcastViewModelParameter>(new MediaPodcastViewModelParameter(Episode.PodcastId));

        private async Task ButtonClickAsync(TypeEpisodeButtonEnum typeEpisodeButton)
        {
            try
            {
                // DeleteFromSelected only arrives here after CheckButtons has changed the first
                // button's type. Any enum value not listed passes through with no action.
                switch (typeEpisodeButton)
                {
                    case TypeEpisodeButtonEnum.AddToSelected:
                        await podcastsManager.AddToSelectedListAsync(episodeId, OnUnbindCTS.Token);
                        break;
                    case TypeEpisodeButtonEnum.DeleteFromSelected:
                        await podcastsManager.RemoveFromSelectedListAsync(episodeId, OnUnbindCTS.Token);
                        break;
                    case TypeEpisodeButtonEnum.Share:
                        // Share needs the loaded episode's link, so it is skipped while Episode is
                        // null.
                        if (Episode == null)
                        {
                            break;
                        }
                        await Share.RequestAsync(new ShareTextRequest { Text = Episode.ShareLink, Title = Resources.Global.GlobalResources.FC_Meldabex });
                        break;
                }
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                this.OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                this.OnException(ex);
            }

            // Runs after a success and after a caught failure alike, so the toggle is read again
            // from the manager rather than assumed from the action.
            await CheckButtons();
        }

        private async Task CheckButtons()
        {
            try
            {
                var serverIsAdded = await podcastsManager.CheckIfEpisodeInSelectedListAsync(episodeId, OnUnbindCTS.Token);

                // Finds the toggle by type rather than by position, matching either of its two
                // possible states.
                var button = Actions.FirstOrDefault(item => 
                    item.TypeButton == TypeEpisodeButtonEnum.AddToSelected || item.TypeButton == TypeEpisodeButtonEnum.DeleteFromSelected);

                button.TypeButton = serverIsAdded ? TypeEpisodeButtonEnum.DeleteFromSelected : TypeEpisodeButtonEnum.AddToSelected;
            }
            catch (Exception ex)
            {
                this.OnException(ex);
            }
        }
        
        #endregion
    }
}
