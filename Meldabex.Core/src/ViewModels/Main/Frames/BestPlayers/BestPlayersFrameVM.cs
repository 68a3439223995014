/*
 * Presents a championship's best players grouped into scorer, assistant and tackle categories.
 * SetModel stores the model and marks the frame available only when at least one category has
 * players; it then builds the category list. Building the list selects the first category, which
 * loads that category's players ordered by Order and focuses the first one. Category taps, focus
 * index changes and player taps arrive through commands that are created on first access. A player
 * tap is handed to ShowPlayerHandler by id, and the all-stats command pushes the team screen.
 */
using MvvmCross.ViewModels;
using MvvmCross.Navigation;
using Meldabex.API.Models;
using System.Collections.Generic;
using System.Linq;
using Meldabex.Core.Models;
using MvvmCross.Commands;
using System.Threading.Tasks;
using System;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.ViewModels.Team;
using Meldabex.Core.Resources.Main;

namespace Meldabex.Core.ViewModels.Main.Frames.BestPlayers
{
    public class BestPlayersFrameVM : MvxViewModel
    {
        #region Private Properties

        /// <summary>
        /// Last model given to SetModel; GetItems reads its lists, so SetModel must run before any
        /// category is selected.
        /// </summary>
        private ChampionshipBestPlayers model;
        private IMvxAsyncCommand allStatsCmd;
        private IMvxCommand<BestPlayerCategory> categorySelectionChangedCmd;
        private IMvxCommand<int> focusedPlayerIndexChangedCmd;
        private IMvxAsyncCommand<BestPlayerItemVM> selectionChangedCmd;
        private List<BestPlayerCategory> categoryItems;
        private string championshipIconBase64;
        private string championshipName;
        private bool isAvailable;
        private List<BestPlayerItemVM> items;
        private BestPlayerItemVM focusedPlayer;

        #endregion

        #region ICommands

        public IMvxAsyncCommand AllStatsCmd
        {
            get
            {
                // Built on first read and then reused, so every binding sees the same command
                // instance.
                return allStatsCmd ?? (allStatsCmd = new MvxAsyncCommand(OnAllStats));
            }
        }

        public IMvxCommand<BestPlayerCategory> CategorySelectionChangedCmd
        {
            get
            {
                return categorySelectionChangedCmd ?? (categorySelectionChangedCmd = new MvxCommand<BestPlayerCategory>(SelectCategory));
            }
        }

        public IMvxCommand<int> FocusedPlayerIndexChangedCmd
        {
            get
            {
                return focusedPlayerIndexChangedCmd ?? (focusedPlayerIndexChangedCmd = new MvxCommand<int>(OnFocusedPlayerIndexChanged));
            }
        }

        public IMvxAsyncCommand<BestPlayerItemVM> SelectionChangedCmd
        {
            get
            {
                return selectionChangedCmd ?? (selectionChangedCmd = new MvxAsyncCommand<BestPlayerItemVM>(OnSelectionChanged));
            }
        }

        #endregion

        #region Public Properties

        public ChampionshipBestPlayers Model => model;

        public List<BestPlayerCategory> CategoryItems
        {
            get => categoryItems;
            set => SetProperty(ref categoryItems, value);
        }

        public string ChampionshipIconBase64
        {
            get => championshipIconBase64;
            set => SetProperty(ref championshipIconBase64, value);
        }

        public string ChampionshipName
        {
            get => championshipName;
            set => SetProperty(ref championshipName, value);
        }

        public bool IsAvailable
        {
            get => isAvailable;
            set => SetProperty(ref isAvailable, value);
        }

        public List<BestPlayerItemVM> Items
        {
            get => items;
            set => SetProperty(ref items, value);
        }

        public BestPlayerItemVM FocusedPlayer
        {
            get => focusedPlayer;
            set => SetProperty(ref focusedPlayer, value);
        }

        /// <summary>
        /// Assigned by the owner of this frame; it receives the tapped player's Model.Id.
        /// </summary>
        public Func<string, Task> ShowPlayerHandler { get; set; }

        #endregion

        #region Public Property Immutable

        /// <summary>
        /// Read from the localized resources and upper-cased on every access.
        /// </summary>
        public string AllStatsText => Resources.Main.MainResources.AllStats.ToUpper();

        #endregion

        #region Protected Properties

        protected IMvxNavigationService NavigationService { get; }

        #endregion

        #region Constructors

        public BestPlayersFrameVM(IMvxNavigationService navigationService)
        {
            NavigationService = navigationService;
        }

        #endregion

        #region Setup Methods

        /// <summary>
        /// Offers only categories with at least one player, in the fixed order scorer, assistant,
        /// tackle. For example, a model with no assists gives [Scorer, Tackle]. SetModel calls this
        /// only when some list is non-empty, so CategoryItems.First() has an element.
        /// </summary>
        private void SetupCategories(ChampionshipBestPlayers model)
        {
            var categories = new List<BestPlayerCategoryType>();

            if (model.Scorers.Any())
            {
                categories.Add(BestPlayerCategoryType.Scorer);
            }
            if (model.Assistants.Any())
            {
                categories.Add(BestPlayerCategoryType.Assistant);
            }
            if (model.Tackles.Any())
            {
                categories.Add(BestPlayerCategoryType.Tackle);
            }
            CategoryItems = categories.Select(SetupCategory).ToList();
            RaisePropertyChanged(nameof(CategoryItems));
            SelectCategory(CategoryItems.First());
        }

        private BestPlayerCategory SetupCategory(BestPlayerCategoryType arg)
        {
            return new BestPlayerCategory(arg);
        }

        /// <summary>
        /// Clears the IsSelected flag on every category before setting the chosen one, so exactly
        /// one is marked. It then rebuilds Items for that category and focuses its first player.
        /// Items.First() needs the category to have players, which holds for every category
        /// SetupCategories creates.
        /// </summary>
        private void SelectCategory(BestPlayerCategory category)
        {
            CategoryItems.ForEach(obj => obj.IsSelected = false);
            category.IsSelected = true;
            Items = GetItems(category.Category);
            RaisePropertyChanged(nameof(Items));
            FocusedPlayer = Items.First();
        }

        /// <summary>
        /// Maps the category type to the matching list on the stored model; a type matching no case
        /// leaves models null, so the result is null.
        /// </summary>
        private List<BestPlayerItemVM> GetItems(BestPlayerCategoryType category)
        {
            List<BestPlayer> models = null;

            switch (category)
            {
                case BestPlayerCategoryType.Assistant:
                    models = model.Assistants;
                    break;
                case BestPlayerCategoryType.Scorer:
                    models = model.Scorers;
                    break;
                case BestPlayerCategoryType.Tackle:
                    models = model.Tackles;
                    break;
            }

            // Sorts ascending by Order, so Orders 3, 1, 2 become 1, 2, 3. Each player is then
            // wrapped together with its category type.
            return models?.OrderBy(p => p.Order).Select((t) => SetupItem(t, category)).ToList();
        }

        private BestPlayerItemVM SetupItem(BestPlayer bestPlayerModel, BestPlayerCategoryType categoryType)
        {
            return new BestPlayerItemVM(bestPlayerModel, categoryType);
        }

        #endregion

        #region Triggers

        /// <summary>
        /// Turns a position index into a player. An index outside the list, or a null list, gives
        /// null and clears the focus.
        /// </summary>
        private void OnFocusedPlayerIndexChanged(int obj)
        {
            var player = Items?.ElementAtOrDefault(obj);
            if (FocusedPlayer != player)
            {
                FocusedPlayer = player;
            }
        }

        #endregion

        #region Events

        private Task OnAllStats()
        {
            return NavigationService.Navigate<TeamViewModel>(new BaseBundle(NavigationType.Push));
        }

        private Task OnSelectionChanged(BestPlayerItemVM player)
        {
            // Only the player's id is passed on, read from the item's underlying model.
            return ShowPlayerHandler?.Invoke(player.Model.Id);
        }

        #endregion

        #region Public Methods

        public void SetModel(ChampionshipBestPlayers model)
        {
            this.model = model;
            // A null model, or one with all three lists empty, makes the frame unavailable. In
            // that case the name, the icon and the categories keep their previous values.
            IsAvailable = model != null && (model.Assistants.Any() || model.Scorers.Any() || model.Tackles.Any());
            if (IsAvailable)
            {
                // These are copied only for an available model, just before the categories are
                // built.
                ChampionshipName = model.ChampionshipName;
                ChampionshipIconBase64 = model.ChampionshipIcon;
                SetupCategories(model);
            }
        } 

        #endregion
    }
}
