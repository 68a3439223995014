/*
 * Holds one tournament tab for a team and season. Start or the StartIfNeeded methods load the
 * tournament content through ITablesService and turn it into group items: standings groups for
 * group stages and one match group per schedule entry. LoadMatchesGrid fetches a separate grid on
 * demand. SelectedItem keeps the IsSelected flags of Items in step with the chosen group, and
 * HasData reports whether the last load left any groups. The group builders are virtual, and grid
 * updates are marshalled to the main thread while content updates are not.
 */
using System;
using Meldabex.API.Services;
using System.Linq;
using Meldabex.Core.Models;
using Meldabex.Core.ViewModels.Matches.Items;
using MvvmCross.ViewModels;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Meldabex.Core.ViewModels.Matches.Match;
using Meldabex.Core.Models.Bundles;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.Main.Items;

namespace Meldabex.Core.ViewModels.Tables.Items
{
    public class TournamentItemVm : BasePageViewModel, ITabViewModel
    {
        internal API.Services.Implementation.Tournament Model { get; }
        internal string TeamId { get; }
        internal string SeasonId { get; }
        /// <summary>
        /// Set only by the four-argument constructor and null otherwise; it is passed on to each
        /// standings group.
        /// </summary>
        internal string OpposingTeamId { get; private set; }

        public string Tab => Model.Name;
        public TourStyle TourStyle { get; private set; }

        public MvxObservableCollection<TTGroupItemVm> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public TTGroupItemVm SelectedItem 
        {
            get => _selectedItem;
            set
            {
                // Every item in Items is visited: the one equal to value is marked selected and
                // all others are cleared, so setting null clears them all. The change is raised by
                // hand because the field is assigned directly.
                _selectedItem = value;

                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i] == value)
                    {
                        Items[i].IsSelected = true;
                        continue;
                    }

                    Items[i].IsSelected = false;
                }

                RaisePropertyChanged(() => SelectedItem);
            }
        }

        public MvxObservableCollection<GridGroupItemVm> GridItems
        {
            get => _gridItems;
            set => SetProperty(ref _gridItems, value);
        }

        public string MGLoadingMessage
        {
            get => _mgLoadingMessage;
            set => SetProperty(ref _mgLoadingMessage, value);
        }

        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand<object>(OnSelectionChanged));

        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        internal bool HasData { get; private set; } = false;

        private bool started;
        private IMvxCommand _selectionChangedCommand;
        private bool isSelected;
        private MvxObservableCollection<TTGroupItemVm> _items;
        private TTGroupItemVm _selectedItem;
        private MvxObservableCollection<GridGroupItemVm> _gridItems;
        private string _mgLoadingMessage;
        private ITablesService _apiService;
        /// <summary>
        /// Looked up from the MvvmCross IoC container on first use and cached after that.
        /// </summary>
        public ITablesService ApiService => _apiService ?? (_apiService = MvvmCross.Mvx.IoCProvider.Resolve<ITablesService>());

        public TournamentItemVm(string teamId, string opposingTeamId, string seasonId, API.Services.Implementation.Tournament model)
            : this(teamId, seasonId, model)
        {
            OpposingTeamId = opposingTeamId;
        }

        public TournamentItemVm(string teamId, string seasonId, API.Services.Implementation.Tournament model)
        {
            SeasonId = seasonId;
            TeamId = teamId;
            Model = model;
            TourStyle = model.TourStyle;
            // Both collections start empty, so the HasData count and the grid check work before
            // any load.
            Items = new MvxObservableCollection<TTGroupItemVm>();
            GridItems = new MvxObservableCollection<GridGroupItemVm>();
        }

        private async Task LoadContent()
        {
            Loading = true;
            MvxObservableCollection<TTGroupItemVm> dataSource;
            try
            {
                var response = await ApiService.LoadTournamentContent(TeamId, SeasonId, Model.Id);

                // A null or empty response replaces Items with an empty collection instead of
                // keeping older groups.
                if (!response.IsNullOrEmpty())
                {
                    dataSource = new MvxObservableCollection<TTGroupItemVm>();
                    response.ForEach(content =>
                    {
                        // A group-standing entry yields one team group only if it has a group with
                        // teams, and then returns so the schedule check is skipped. Entries of
                        // other types, or entries without data, add nothing.
                        if (content.StageType == TournamentStageType.GroupStanding && content.Group != null && !content.Group.Teams.IsNullOrEmpty())
                        {
                            dataSource.Add(SetupTeamGroup(content));
                            return;
                        }

                        if (content.StageType == TournamentStageType.Schedule && !content.Matches.IsNullOrEmpty())
                        {
                            // Each MatchInfo in a schedule entry becomes its own match group, in
                            // response order.
                            content.Matches.ForEach(x => AddMatchGroup(x, dataSource));
                        }
                    });

                    Items = dataSource;
                }
                else
                {
                    Items = new MvxObservableCollection<TTGroupItemVm>();
                }
            }
            catch (ConnectionBase.Exceptions.ConnectionException e)
            {
                OnConnectionException(e);
            }
            catch (Exception e)
            {
                OnException(e);
            }
            finally
            {
                // Runs even after a caught failure, when Items still holds its earlier contents,
                // so HasData can stay true from a previous load.
                HasData = Items.Count > 0;
            }

            // Cleared after either catch as well, because both exceptions are handled above.
            Loading = false;
        }

        private void OnSelectionChanged(object obj)
        {
            // Only coming-match rows open a match screen, pushed with the row's match id; other
            // selections are ignored.
            if (obj is ComingMatchItemVm matchItem)
            {
                ShowViewModel<MatchViewModel>(new MatchBundle(NavigationType.Push, matchItem.Model.Id));
            }
        }

        /// <summary>
        /// Virtual, so a subclass can return a different group type for standings.
        /// </summary>
        protected virtual TTGroupItemVm SetupTeamGroup(TournamentContent content)
        {
            return new TTTeamGroupItemVm(content.Group, Model.TourStyle, OpposingTeamId);
        }

        /// <summary>
        /// By default adds exactly one group built by SetupMatchGroup for each schedule entry.
        /// </summary>
        protected virtual void AddMatchGroup(MatchInfo x, MvxObservableCollection<TTGroupItemVm> dataSource)
        {
            dataSource.Add(SetupMatchGroup(x));
        }

        protected virtual TTGroupItemVm SetupMatchGroup(MatchInfo x)
        {
            return new TTMatchGroupItemVm(x, x.Matches);
        }

        public override void Start()
        {
            base.Start();

            // Not awaited, so Start returns before the content arrives; StartIfNeededAsync is the
            // awaitable path.
            Task.Run(LoadContent);
        }

        internal async Task LoadMatchesGrid()
        {
            // A grid that is already loaded is not fetched again; a failed load clears the grid,
            // so the next call tries again.
            if (!GridItems.IsNullOrEmpty())
            {
                return;
            }

            InvokeOnMainThread(() =>
            {
                Loading = true;
            });

            try
            {
                var gridGroups = await ApiService.LoadMatchesGrid(TeamId, SeasonId, Model.Id);

                if (!gridGroups.IsNullOrEmpty())
                {
                    InvokeOnMainThread(() =>
                    {
                        // Every group except the first gets true as its second argument, so groups
                        // A, B and C get false, true and true.
                        GridItems = new MvxObservableCollection<GridGroupItemVm>(gridGroups.Select(x => new GridGroupItemVm(x, gridGroups.IndexOf(x) != 0)));
                        Loading = false;
                    });
                }
                else
                {
                    InvokeOnMainThread(() =>
                    {
                        Loading = false;
                    });
                }
            }
            catch (ConnectionBase.Exceptions.ConnectionException e)
            {
                OnConnectionException(e);
                InvokeOnMainThread(() =>
                {
                    GridItems.Clear();
                    // Both failure paths empty the grid and set the cannot-load message in its
                    // place.
                    MGLoadingMessage = Resources.Tables.TablesResources.CantLoadMatchesGrid;
                    Loading = false;
                });
            }
            catch (Exception e)
            {
                OnException(e);
                InvokeOnMainThread(() =>
                {
                    GridItems.Clear();
                    MGLoadingMessage = Resources.Tables.TablesResources.CantLoadMatchesGrid;
                    Loading = false;
                });
            }
        }

        public void StartIfNeeded()
        {
            if (started)
            {
                return;
            }

            // Set before starting, so any later call returns at once. StartIfNeeded and
            // StartIfNeededAsync share this flag, so only the first one called loads.
            started = true;

            Start();
        }

        public async Task StartIfNeededAsync()
        {
            if (started)
            {
                return;
            }

            started = true;

            // Calls base.Start instead of this class's Start, because that would also launch
            // LoadContent on the pool; here LoadContent is awaited instead.
            base.Start();

            await LoadContent();
        }
    }
}
