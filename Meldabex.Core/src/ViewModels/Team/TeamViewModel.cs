/*
 * Runs the team screen: a category title strip plus two grouped lists, players and coaches, for
 * the selected category. Start loads the categories on a background task and initializes the Title
 * frame. Both lists are then loaded at the same time for Title.SelectedItem. Picking another
 * category reloads only the two lists. Tapping a player or coach opens PersonViewModel with the
 * current category ID and the matching PersonType. The view reports tab switches through
 * SelectedTab, which updates the analytics screen class.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ConnectionBase.Exceptions;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Team;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Team.Items;

namespace Meldabex.Core.ViewModels.Team
{
    public class TeamViewModel : BasePageViewModel
    {
        private IMvxCommand _playerSelectionCommand;
        /// <summary>
        /// Created lazily on first read and reused afterwards; the command parameter is the tapped
        /// TeamItemVM.
        /// </summary>
        public IMvxCommand PlayerSelectionCommand => _playerSelectionCommand ?? (_playerSelectionCommand = new MvxCommand<TeamItemVM>(OnPlayerSelectionExecute));

        private IMvxCommand _coachSelectionCommand;
        public IMvxCommand CoachSelectionCommand => _coachSelectionCommand ?? (_coachSelectionCommand = new MvxCommand<TeamItemVM>(OnCoachSelectionExecute));

        public TitleCategoriesFrame Title { get; private set; }

        private MvxObservableCollection<TeamGroupItemVM> _playersItems;
        public MvxObservableCollection<TeamGroupItemVM> PlayersItems
        {
            get => _playersItems; 
            set => SetProperty(ref _playersItems, value);
        }

        private MvxObservableCollection<TeamGroupItemVM> _coachesItems;
        public MvxObservableCollection<TeamGroupItemVM> CoachesItems
        {
            get => _coachesItems; 
            set => SetProperty(ref _coachesItems, value);
        }

        /// <summary>
        /// Write-only; the view sets it on tab switch. Only 0 and 1 change AnalyticsClass, but the
        /// screen is reported for any value, so an unknown tab re-sends the previous class.
        /// </summary>
        public int SelectedTab
        {
            set
            {
                if (value == 0) AnalyticsClass = "Команда - Листинг игроков";
                if (value == 1) AnalyticsClass = "Команда - Листинг тренеров";
                FirebaseAnalytics.SetScreenNameAndClass(AnalyticsName, AnalyticsClass);
            }
        }

        /// <summary>
        /// Resolved from the Mvx container on first access and cached in _apiService.
        /// </summary>
        public ITeamsService ApiService => _apiService ?? (_apiService = Mvx.Resolve<ITeamsService>());
        private ITeamsService _apiService;

        public TeamViewModel()
        {
            AnalyticsName = "Раздел \"Команда\" \\ Команда";

            // The frame calls OnCategorySelectionChangedExecute whenever the user picks another
            // category, which reloads both lists.
            Title = new TitleCategoriesFrame(TeamResources.Title)
            {
                OnSelectionChanged = OnCategorySelectionChangedExecute
            };

            // Empty collections keep bindings non-null until the first load replaces them.
            PlayersItems = new MvxObservableCollection<TeamGroupItemVM>();
            CoachesItems = new MvxObservableCollection<TeamGroupItemVM>();
        }

        private void InitFromBundle(BaseBundle bundle)
        {
            // A bundle without an explicit navigation type falls back to ClearAndPush.
            VmNavigationType = bundle.NavigationType == NavigationType.NotSet ? NavigationType.ClearAndPush : bundle.NavigationType;
        }

        /// <summary>
        /// Errors are caught and handed to the base handlers rather than rethrown, so Loading is
        /// always reset at the end. A null or empty category list leaves Title uninitialized and
        /// both lists empty.
        /// </summary>
        private async Task LoadFullContent()
        {
            Loading = true;

            try
            {
                var categories = await ApiService.LoadTeamCategories(OnUnbindCTS.Token);
                if (!categories.IsNullOrEmpty())
                {
                    Title.Init(categories);

                    // Must follow Title.Init, because both list loads read Title.SelectedItem.ID.
                    await LoadOnlyTeamsContent();
                }
            }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            Loading = false;
        }

        /// <summary>
        /// Players and coaches load concurrently; each catches its own errors, so one failed
        /// request does not keep the other list from being assigned.
        /// </summary>
        private Task LoadOnlyTeamsContent() => Task.WhenAll(LoadTeamPlayers(), LoadTeamCoaches());

        private async Task LoadTeamPlayers()
        {
            try
            {
                var items = await ApiService.LoadTeamPlayers(Title.SelectedItem.ID);
                // Replaces the whole collection instead of mutating it; SetProperty raises the
                // change so the view rebinds to the new list.
                PlayersItems = new MvxObservableCollection<TeamGroupItemVM>(items.Select(x => SetupItem(x)));
            }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private async Task LoadTeamCoaches()
        {
            try
            {
                var items = await ApiService.LoadTeamCoaches(Title.SelectedItem.ID);
                CoachesItems = new MvxObservableCollection<TeamGroupItemVM>(items.Select(x => SetupItem(x)));
            }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private TeamGroupItemVM SetupItem(TeamGroup model) => new TeamGroupItemVM(model);

        /// <summary>
        /// Declared async void because it is invoked as a frame callback; Loading brackets the
        /// reload of both lists.
        /// </summary>
        private async void OnCategorySelectionChangedExecute(Category model)
        {
            Loading = true;
            await LoadOnlyTeamsContent();
            Loading = false;
        }

        private void OnPlayerSelectionExecute(TeamItemVM item)
        {
            // The route carries the category ID, the tapped person's model and PersonType.Player;
            // the coach handler differs only in PersonType.Coach.
            ShowViewModel<Person.PersonViewModel>(new PersonBundle(NavigationType.Push, Title.SelectedItem.ID, item.Model, PersonType.Player, true));
        }

        private void OnCoachSelectionExecute(TeamItemVM item)
        {
            ShowViewModel<Person.PersonViewModel>(new PersonBundle(NavigationType.Push, Title.SelectedItem.ID, item.Model, PersonType.Coach, true));
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            var bundle = parameters.ReadAs<BaseBundle>();
            InitFromBundle(bundle);
        }

        public override void Start()
        {
            base.Start();

            // Runs on the thread pool, so Start returns before any data arrives.
            Task.Run(LoadFullContent);
        }
    }
}
