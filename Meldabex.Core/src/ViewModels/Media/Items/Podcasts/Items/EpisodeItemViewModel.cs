/*
 * Builds the view model for one podcast episode row. It exposes the episode's data, a duration
 * text and a strip of action buttons. The constructor formats the duration at once and starts
 * building the buttons without waiting. The favourite button always sits at index 0; both the
 * button clicks and the shared manager's favourite events change that slot. Clicks mark the
 * episode, tell the owning list through AddOrDeleteAction, call the manager and rebuild the strip.
 * A weakly held event handler keeps the row in step with favourite changes made elsewhere.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.Commands;
using Xamarin.Essentials;
using Meldabex.API.Models.Podcasts;
using Meldabex.Core.Managers.Podcasts;
using Meldabex.Core.Resources.Global;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.Filter;
using Meldabex.Core.ViewModels.Parameters;
using System.Threading;
using System.Threading.Tasks;

namespace Meldabex.Core.ViewModels.Media.Items.Podcasts.Items
{
    public class EpisodeItemViewModel : BaseItemViewModel
    {
        #region Fields

        /// <summary>
        /// Source model. Its IsInSelectedList flag is nullable: null means unknown until the
        /// manager is asked.
        /// </summary>
        private readonly Episode episode;
        private readonly IPodcastsManager podcastsManager;
        /// <summary>
        /// When false, the go-to-podcast button is left out, for example on a screen that already
        /// shows the podcast.
        /// </summary>
        private readonly bool canGoToPodcast;
        /// <summary>
        /// The delegate is kept so the finalizer can remove this exact instance. A new lambda would
        /// not be equal to it, so it would not unsubscribe anything.
        /// </summary>
        private readonly UpdateSelectedEpisodesEventHandler updateSelectedEpisodesHandler;

        #endregion

        #region Constructor

        public EpisodeItemViewModel(Episode episode, bool canGoToPodcast = true)
        {
            this.episode = episode;

            // Each instance subscribes to the shared manager, so a favourite change made anywhere
            // updates this row's first button. The handler holds the row weakly, so a row that no
            // list shows any more can be collected and its finalizer unsubscribes.
            podcastsManager = Mvx.IoCProvider.Resolve<IPodcastsManager>();
            var row = new WeakReference<EpisodeItemViewModel>(this);
            updateSelectedEpisodesHandler = (id, typeUpdate) => { if (row.TryGetTarget(out var item)) item.PodcastsManagerUpdateSelectedEpisodesEvent(id, typeUpdate); };
            podcastsManager.UpdateSelectedEpisodesEvent += updateSelectedEpisodesHandler;


            this.canGoToPodcast = canGoToPodcast;

            // The strip must exist before InitializeActionDataAsync fills it and before events can
            // reach index 0.
            ActionData = new FilterViewModel<EpisodeButtonItemViewModel>()
            {
                OnSelectionChanged = ActionDataSelectionChanged
            };

            ShowCommand = new MvxAsyncCommand(ShowAsync);

            // Runs after episode is assigned, because it reads DurationInSeconds.
            SetData();

            // Not awaited, so the row can be shown before its buttons exist. Errors are routed to
            // OnException inside the method.
            InitializeActionDataAsync().ConfigureAwait(false);
        }

        #endregion

        #region desctructor 
        /// <summary>
        /// The finalizer unsubscribes once the row is no longer reachable; the manager's handler
        /// does not keep it reachable.
        /// </summary>
        ~EpisodeItemViewModel()
        {
            podcastsManager.UpdateSelectedEpisodesEvent -= updateSelectedEpisodesHandler;
        }
        #endregion 

        #region Properties 

        public int PodcastId => episode.PodcastId;

        public int EpisodeId => episode.Id;

        public string Title => episode.Title;

        public string PodcastTitle => episode.PodcastTitle;

        public string Description => episode.Description;

        public string IconBase64 => episode.IconBase64;

        public string Date => episode.Date;

        public string PlayerLink => episode.PlayerLink;

        public string ShareLink => episode.ShareLink;

        public string Duration { get; private set; }

        public FilterViewModel<EpisodeButtonItemViewModel> ActionData { get; }

        /// <summary>
        /// Set by the owning list so it can add or drop this row when the favourite state is
        /// toggled here.
        /// </summary>
        public Action<EpisodeItemViewModel> AddOrDeleteAction { get; set; }
        #endregion

        #region Commands 

        public ICommand ShowCommand { get; }

        #endregion

        #region Async Methods

        private Task ShowAsync()
        {
            return NavigationService.Navigate<MediaEpisodeViewModel, MediaEpisodeViewModelParameter>(
                    new MediaEpisodeViewModelParameter(episode.Id));
        }

        /// <summary>
        /// Handles a tap in the button strip, dispatching on ButtonType.
        /// </summary>
        private void ActionDataSelectionChanged(EpisodeButtonItemViewModel episodeButtonItemViewModel)
        {
            switch (episodeButtonItemViewModel.ButtonType)
            {
                case TypeEpisodeButtonEnum.AddToSelected:
                    // The local flag is set before the rebuild, so InitializeActionDataAsync uses
                    // it and does not ask the manager again.
                    episode.IsInSelectedList = true;
                    AddOrDeleteAction?.Invoke(this);
                    // Started without waiting, so the button label flips at once, before the
                    // manager call finishes.
                    podcastsManager.AddToSelectedListAsync(episode.Id, CancellationToken.None).ConfigureAwait(false);
                    InitializeActionDataAsync().ConfigureAwait(false);
                    break;
                case TypeEpisodeButtonEnum.DeleteFromSelected:
                    episode.IsInSelectedList = false;
                    AddOrDeleteAction?.Invoke(this);
                    podcastsManager.RemoveFromSelectedListAsync(episode.Id, CancellationToken.None).ConfigureAwait(false);
                    InitializeActionDataAsync().ConfigureAwait(false);
                    break;
                case TypeEpisodeButtonEnum.GoToPodcast:
                    NavigationService.Navigate<MediaPodcastViewModel, MediaPodcastViewModelParameter>(
                        new MediaPodcastViewModelParameter(episode.PodcastId))
                                     .ConfigureAwait(false);
                    break;
                case TypeEpisodeButtonEnum.Share:
                    var request = new ShareTextRequest()
                    {
                        Text = episode.ShareLink,
                        Title = GlobalResources.FC_Meldabex
                    };

                    // Opens the platform share sheet with the share link as text.
                    Share.RequestAsync(request);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region private metods 
        /// <summary>
        /// Builds a Russian duration string: an optional hours part, the minutes, then one of three
        /// noun forms. The form is chosen by the last digit of the minutes, with 11 to 19 as an
        /// exception. Example: 4500 seconds gives Hours 1 and Minutes 15; 15 falls in the 11–19
        /// range, so the first form is used.
        /// </summary>
        private void SetData()
        {
            var durationSec = TimeSpan.FromSeconds(episode.DurationInSeconds);
            if (durationSec.Hours > 0)
            {
                Duration = $"{durationSec.Hours} час ";
            }

            // When there are no hours Duration is still null here, so the null-coalescing makes it
            // start from empty.
            Duration = $"{Duration ?? string.Empty}{durationSec.Minutes} ";

            // Minutes is between 0 and 59, so the string always has at least one character to
            // index.
            var minutes = durationSec.Minutes.ToString();
            // The 11–19 check comes first so that 12, 13 and 14 do not take the form used for
            // endings 2–4. Zero minutes ends in '0' and takes the first form.
            if (durationSec.Minutes >= 11 && durationSec.Minutes <= 19 ||
               new[] { '0', '5', '6', '7', '8', '9' }.Contains(minutes[minutes.Length - 1]))
            {
                Duration += "минут";
            }
            else if (new[] { '2', '3', '4' }.Contains(minutes[minutes.Length - 1]))
            {
                Duration += "минуты";
            }
            else
            {
                // Only endings of 1 reach here, for example 1, 21 or 41, never 11.
                Duration += "минута";
            }
        }

        /// <summary>
        /// Rebuilds the whole button strip. The button order is favourite toggle, optional
        /// go-to-podcast, then share.
        /// </summary>
        private async Task InitializeActionDataAsync()
        {
            try
            {
                // A known flag skips the network check; only a null flag asks the manager.
                var episodeMark = episode.IsInSelectedList is null ?
                    await podcastsManager.CheckIfEpisodeInSelectedListAsync(episode.Id, CancellationToken.None)
                    : episode.IsInSelectedList.Value;

                var buttonItems = new System.Collections.Generic.List<EpisodeButtonItemViewModel>()
                    {
                        new EpisodeButtonItemViewModel()
                        {
                           Title = (episodeMark ? "Удалить из избранного" : "Добавить в избранное").ToUpper(),
                           ButtonType = episodeMark ? TypeEpisodeButtonEnum.DeleteFromSelected : TypeEpisodeButtonEnum.AddToSelected
                        } , 
                        new EpisodeButtonItemViewModel()
                        {
                            Title = "Поделиться".ToUpper(),
                            ButtonType = TypeEpisodeButtonEnum.Share
                        }
                    };

                // Inserted at index 1 so the favourite button stays at index 0, which the event
                // handler relies on.
                if (canGoToPodcast)
                    buttonItems.Insert(1, new EpisodeButtonItemViewModel()
                    {
                        Title = "Перейти к подкасту".ToUpper(),
                        ButtonType = TypeEpisodeButtonEnum.GoToPodcast,
                    });

                ActionData.Initialize(buttonItems.ToArray(), false);

            }
            catch (Exception exception) { OnException(exception); }


        }

        /// <summary>
        /// Called through the weak handler for favourite changes made anywhere. Rows for other
        /// episodes return at once. It only relabels slot 0 and does not change
        /// episode.IsInSelectedList.
        /// </summary>
        private void PodcastsManagerUpdateSelectedEpisodesEvent(int id, TypeUpdateSelectedEpisodes typeUpdate)
        {
            if (id != episode.Id) return;

            // Assumes the strip is already built. If the event arrives before
            // InitializeActionDataAsync finishes, this indexing throws in the event raiser.
            var button = ActionData.Items[0];

            switch (typeUpdate)
            {
                case TypeUpdateSelectedEpisodes.Add:
                    button.Title = "Удалить из избранного".ToUpper();
                    button.ButtonType = TypeEpisodeButtonEnum.DeleteFromSelected;
                    break;
                case TypeUpdateSelectedEpisodes.Remove:
                    button.Title = "Добавить в избранное".ToUpper();
                    button.ButtonType = TypeEpisodeButtonEnum.AddToSelected;
                    break;
                default:
                    break;
            }

            ActionData.Items[0] = button;
        }


        #endregion
    }

    /// <summary>
    /// Button item in an episode's action strip; ButtonType is what ActionDataSelectionChanged
    /// switches on.
    /// </summary>
    public class EpisodeButtonItemViewModel : FilterTextItemViewModel
    {
        #region Properties
        public TypeEpisodeButtonEnum ButtonType { get; set; }
        #endregion
    }
}
