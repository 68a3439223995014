/*
 * Lets the user rate the players of one match. InitFromBundle takes MatchId and Editable from
 * navigation data. Start then loads the players on a background task and wraps each one in a
 * VotePlayerItemVM that carries Editable. Tapping a row opens the rating picker, fed from Ratings,
 * but only in editable mode. Vote sends an answer for each item that has a Rating and closes the
 * screen on success. Loading is set around both requests and also controls whether VoteCommand can
 * execute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ConnectionBase.Exceptions;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Teams.VotePlayers.Items;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Teams.VotePlayers
{
    public class VotePlayerViewModel : BasePageViewModel
    {
        IMvxCommand _selectionChangedCommand;
        IMvxCommand _voteCommand;
        IMvxCommand _closeCommand;

        MvxObservableCollection<VotePlayerItemVM> _items;
        VotePlayerItemVM _selectedItem;
        bool _pickerVisible;

        ITeamsService _apiService;

        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand<VotePlayerItemVM>(OnSelectionChangedExecute));
        /// <summary>
        /// CanExecute reads Loading, so the code calls RaiseCanExecuteChanged after each Loading
        /// change to make bound controls re-check it.
        /// </summary>
        public IMvxCommand VoteCommand =>  _voteCommand ?? (_voteCommand = new MvxCommand(OnVoteExecute, () => !Loading));
        public IMvxCommand CloseCommand => _closeCommand ?? (_closeCommand = new MvxCommand(() =>
        {
            Close(this);
        }));

        public bool Editable { get; private set; }
        public string MatchId { get; private set; }
        public List<string> Ratings { get; }

        public MvxObservableCollection<VotePlayerItemVM> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public VotePlayerItemVM SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public bool PickerVisible
        {
            get => _pickerVisible;
            set => SetProperty(ref _pickerVisible, value);
        }

        /// <summary>
        /// The service is resolved from the MvvmCross container on first use and then cached.
        /// </summary>
        public ITeamsService ApiService => _apiService ?? (_apiService = Mvx.Resolve<ITeamsService>());

        public VotePlayerViewModel()
        {
            Items = new MvxObservableCollection<VotePlayerItemVM>();

            // The picker offers six entries: the no-rating label first, then "1" to "5". Picking
            // the label sets RatingString to text that VotePlayerItemVM leaves as a null Rating,
            // as long as that label doesn't parse as a number.
            Ratings = new List<string>
            {
                MatchesResources.NoRating
            };

            for (int i = 1; i <= 5; i++)
            {
                Ratings.Add(i.ToString());
            }
        }

        async Task LoadContent()
        {
            Loading = true;
            VoteCommand.RaiseCanExecuteChanged();

            try
            {
                var players = await ApiService.LoadPlayersForVoting(MatchId);
                // Items is replaced with a new collection, which raises one property change. If
                // the request fails, the earlier collection (empty at first) stays in place.
                Items = new MvxObservableCollection<VotePlayerItemVM>(players.Select(x => SetupItem(x)));
            }
            catch (ConnectionException cex) { OnConnectionException(cex); }
            catch (Exception ex) { OnException(ex); }

            Loading = false;
            VoteCommand.RaiseCanExecuteChanged();
        }

        VotePlayerItemVM SetupItem(TeamPlayer player)
        {
            // This uses Editable as set by InitFromBundle, so the bundle must be read before Start
            // triggers loading.
            return new VotePlayerItemVM(player, Editable);
        }

        void OnSelectionChangedExecute(VotePlayerItemVM item)
        {
            // In read-only mode, taps neither select a row nor open the picker.
            if (!Editable) return;

            SelectedItem = item;
            PickerVisible = true;
        }

        async void OnVoteExecute()
        {
            if (!Editable) return;

            Loading = true;
            VoteCommand.RaiseCanExecuteChanged();

            try
            {
                // Rows without a Rating are skipped. For example, ratings of 4, none and 2 send
                // two answers.
                await ApiService.SendVotingResults(MatchId, Items.Where(x => x.Rating.HasValue && x.Rating.HasValue).Select(y => new Answer
                {
                    Id = y.Id,
                    UserRating = y.Rating.Value
                }));

                // The screen closes only after a successful send. On failure it stays open and
                // Loading is reset below.
                Close(this);
            }
            catch (ConnectionException cex) { OnConnectionException(cex); }
            catch (Exception ex) { OnException(ex); }

            Loading = false;
            VoteCommand.RaiseCanExecuteChanged();
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // A copy of the raw bundle data is kept in SaveBundle before it is parsed into a
            // VoteBundle.
            SaveBundle = new MvxBundle(parameters.Data);

            var bundle = parameters.ReadAs<VoteBundle>();
            InitFromBundle(bundle);
        }
        protected void InitFromBundle(VoteBundle bundle)
        {
            VmNavigationType = bundle.NavigationType;
            // MatchId is passed unchanged to both service calls.
            MatchId = bundle.MatchId;
            Editable = bundle.Editable;
        }

        public override void Start()
        {
            base.Start();

            // Loading runs on a thread-pool task, so Start returns before the players arrive.
            Task.Run(LoadContent);
        }
    }
}
