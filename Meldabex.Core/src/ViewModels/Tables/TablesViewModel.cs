/*
 * Drives the tournament tables page. Start loads in a chain: team categories fill Title, then the
 * selected team's seasons fill Season, then the tournaments for that team and season replace Items
 * and one of them is selected. Choosing another team in Title reruns the seasons-and-tournaments
 * step, and choosing another season reruns only the tournament step. Both clear TournamentId, so
 * the first tournament gets selected. TeamId and TournamentId come from the navigation bundle and
 * only steer which team and tournament are preselected. Selecting a tournament flags it, clears
 * the flag on the others and starts it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.API.Services.Implementation;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources;
using Meldabex.Core.Resources.Tables;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Tables.Items;

namespace Meldabex.Core.ViewModels.Tables
{
    public class TablesViewModel : BasePageViewModel
    {
        /// <summary>
        /// Created on first access; the view's tournament selection flows through
        /// OnSelectionChanged into the SelectedItem setter.
        /// </summary>
        public IMvxCommand<TournamentItemVm> SelectionChangedCmd =>
            selectionChangedCmd ??
                (selectionChangedCmd = new MvxCommand<TournamentItemVm>(OnSelectionChanged));

        private IMvxCommand<TournamentItemVm> selectionChangedCmd;
        
        public string TeamId { get; set; }

        /// <summary>
        /// After loading, the tournament whose Model.Id equals this value is selected; null or
        /// empty means the first tournament is selected.
        /// </summary>
        private string _tournamentId;
        public string TournamentId { get => _tournamentId; set => SetProperty(ref _tournamentId, value); }

        private TitleCategoriesFrame _title;
        public TitleCategoriesFrame Title { get => _title; set => SetProperty(ref _title, value); }

        private PeriodCategoriesFrame _season;
        public PeriodCategoriesFrame Season { get => _season; set => SetProperty(ref _season, value); }

        private MvxObservableCollection<TournamentItemVm> _items;
        /// <summary>
        /// Assigned whole rather than edited, so a reload replaces the collection with one change
        /// notification; the setter notifies even when the same instance is assigned again.
        /// </summary>
        public MvxObservableCollection<TournamentItemVm> Items
        {
            get => _items;
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        private TournamentItemVm _selectedItem;
        public TournamentItemVm SelectedItem
        {
            get => _selectedItem;
            set
            {
                SetProperty(ref _selectedItem, value);
                // Analytics are sent only when a tournament is already flagged and the new value
                // is a different, unflagged one, so a selection made while no item is flagged is
                // not reported.
                if (Items.Any(obj => obj.IsSelected) && value != null && !value.IsSelected)
                {
                    AnalyticsClass = value.Tab;
                    FirebaseAnalytics?.SetScreenNameAndClass(AnalyticsName, AnalyticsClass);
                }
                // Every item is cleared before the new value is flagged, which leaves the new
                // value as the only item this setter flags; assigning null leaves none flagged.
                Items?.ForEach(obj => obj.IsSelected = false);
                if (value != null)
                {
                    value.IsSelected = true;
                    value.StartIfNeeded();
                }
            }
        }

        private MvxObservableCollection<TablesTeamItemVm> _tableItems;
        public MvxObservableCollection<TablesTeamItemVm> TableTeams
        {
            get => _tableItems;
            set
            {
                _tableItems = value;
                RaisePropertyChanged(() => TableTeams);
            }
        }

        private bool _tableTeamsVisible;
        public bool TableTeamsVisible { get => _tableTeamsVisible; set => SetProperty(ref _tableTeamsVisible, value); }

        private bool _matchesGridVisible;
        public bool MatchesGridVisible { get => _matchesGridVisible; set => SetProperty(ref _matchesGridVisible, value); }

        private ITeamsService _teamsService;
        /// <summary>
        /// Resolved from the IoC container on first use and cached in the backing field.
        /// </summary>
        public ITeamsService TeamsService => _teamsService ?? (_teamsService = Mvx.IoCProvider.Resolve<ITeamsService>());

        private ITablesService _apiService;
        public ITablesService ApiService => _apiService ?? (_apiService = Mvx.IoCProvider.Resolve<ITablesService>());

        public TablesViewModel()
        {
            AnalyticsName = "Турниры \\ Турниры";
            Title = new TitleCategoriesFrame(MeldabexResources.MenuTables)
            {
                OnSelectionChanged = OnTeamSelectionChanged
            };
            Season = new PeriodCategoriesFrame(TablesResources.SelectSeasonMessage)
            {
                OnSelectionChanged = OnSeasonSelectionChanged
            };
            Items = new MvxObservableCollection<TournamentItemVm>();
        }

        private void InitFromBundle(TablesBundle bundle)
        {
            // A zero NavigationType in the bundle is replaced by ClearAndPush.
            VmNavigationType = bundle.NavigationType == 0 ? NavigationType.ClearAndPush : bundle.NavigationType;
            TeamId = bundle?.TeamId;
            TournamentId = bundle?.TournamentId;
        }

        private void OnSelectionChanged(TournamentItemVm item)
        {
            SelectedItem = item;
        }

        private async Task LoadFullContent()
        {
            // Loading is cleared after the try block, so it drops on success and after either
            // handled exception kind.
            Loading = true;
            try
            {
                var categories = await TeamsService.LoadTeamCategories(OnUnbindCTS.Token);
                if (!categories.IsNullOrEmpty())
                {
                    Title.Init(categories);
                    // The requested TeamId is applied only if it matches a loaded category;
                    // otherwise Title keeps the selection it has after Init.
                    if (!TeamId.IsNullOrEmpty() && categories.Any(x => x.ID == TeamId))
                    {
                        var category = categories.First(x => x.ID == TeamId);
                        Title.SelectedItem = category;
                        // Subtitle falls back to the category Title when Tab is null.
                        Title.Subtitle = category.Tab ?? category.Title;
                    }
                    await LoadSeasonsAndTablesContent();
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
            Loading = false;
        }

        private async Task LoadSeasonsAndTablesContent()
        {
            try
            {
                // Reads the team from Title.SelectedItem, so Title must hold a selection before
                // this runs. The season passed on is whatever Season.SelectedItem is after Init.
                // If no seasons come back, Items is left unchanged.
                var categories = await Mvx.IoCProvider.Resolve<ITeamsService>()
                                        .LoadTeamSeasons(Title.SelectedItem.ID, OnUnbindCTS.Token);
                if (!categories.IsNullOrEmpty())
                {
                    Season.Init(categories);
                    await LoadOnlyTablesContent(Title.SelectedItem.ID, Season.SelectedItem.ID);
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
        }

        private async Task LoadOnlyTablesContent(string teamId, string seasonId)
        {
            try
            {
                var tournaments = await ApiService.LoadTournaments(teamId, seasonId, OnUnbindCTS.Token);

                if (!tournaments.IsNullOrEmpty())
                {
                    // Tournaments are built into a new collection and assigned once, before
                    // SelectedItem is set, because the SelectedItem setter walks Items to clear
                    // flags.
                    var dataSource = new MvxObservableCollection<TournamentItemVm>();
                    tournaments.ForEach(x => dataSource.Add(new TournamentItemVm(teamId, seasonId, x)));
                    Items = dataSource;
                    TournamentItemVm tournament = null;
                    if (!string.IsNullOrEmpty(TournamentId))
                    {
                        tournament = dataSource.FirstOrDefault(x => x.Model.Id == TournamentId);
                        if (tournament != null)
                        {
                            SelectedItem = tournament;
                        }
                    }
                    // Falls back to the first tournament when TournamentId is empty or matches
                    // none; dataSource is non-empty here, so First cannot throw.
                    if (tournament == null)
                    {
                        SelectedItem = dataSource.First();
                    }
                }
                else
                {
                    // An empty result clears the list and the selection, so the previous team's
                    // tournaments are not left on screen.
                    Items = new MvxObservableCollection<TournamentItemVm>();
                    SelectedItem = null;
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
        }

        private void OnTeamSelectionChanged(Category team)
        {
            Loading = true;
            // Clearing TournamentId makes the next load select the first tournament instead of the
            // one carried in from the bundle.
            TournamentId = null;

            // The load runs on the thread pool without being awaited, so Loading goes back to
            // false as soon as the load is scheduled, not when it finishes.
            Task.Run(LoadSeasonsAndTablesContent);
            Loading = false;
        }

        private void OnSeasonSelectionChanged(Category season)
        {
            Loading = true;
            TournamentId = null;

            // The team comes from Title.SelectedItem and the season from the callback argument.
            Task.Run(() => LoadOnlyTablesContent(Title.SelectedItem.ID, season.ID));
            Loading = false;
        }


        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // Keeps a copy of the incoming bundle data in SaveBundle before reading it as a
            // TablesBundle.
            SaveBundle = new MvxBundle(parameters.Data);
            var bundle = parameters.ReadAs<TablesBundle>();
            InitFromBundle(bundle);
        }

        public override void Start()
        {
            base.Start();

            // Not awaited; errors inside LoadFullContent are handled by its own catch blocks.
            Task.Run(LoadFullContent);
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // Sends an analytics event each time the view appears, separate from the screen name
            // sent when the tab changes.
            Mvx.IoCProvider.Resolve<IYandexMetricaService>().TrackEvent("view_spreadsheets");
        }
    }
}
