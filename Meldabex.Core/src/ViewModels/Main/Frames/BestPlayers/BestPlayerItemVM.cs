/*
 * Presents one player row in a best-player list. The constructor copies the photo URL and full
 * name from the BestPlayer model and keeps the raw actions count string. It also builds a label
 * whose noun form depends on the category and the parsed count. ActionsFormattedText joins count
 * and label, and both of their setters announce it, so bound views refresh when either part
 * changes.
 */
using Meldabex.API.Models;
using Meldabex.Core.Models;
using Meldabex.Core.Resources.Main;
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Main.Frames.BestPlayers
{
    public class BestPlayerItemVM : MvxViewModel
    {
        public BestPlayer Model { get; protected set; }

        private string imageUrl;
        public string ImageUrl
        {
            get => imageUrl;
            set => SetProperty(ref imageUrl, value);
        }

        private string name;
        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }

        private string actionsText;
        public string ActionsText
        {
            get => actionsText;
            set
            {
                // The formatted text is announced even when SetProperty finds the value unchanged,
                // so every assignment refreshes it.
                SetProperty(ref actionsText, value);
                RaisePropertyChanged(() => ActionsFormattedText);
            }
        }

        private string actionsCount;
        public string ActionsCount
        {
            get => actionsCount;
            set
            {
                SetProperty(ref actionsCount, value);
                RaisePropertyChanged(() => ActionsFormattedText);
            }
        }

        /// <summary>
        /// With count "3" and a label "goals" this yields "3 goals"; a null count leaves only a
        /// leading space before the label.
        /// </summary>
        public string ActionsFormattedText => $"{ActionsCount} {ActionsText}";

        private BestPlayerCategoryType categoryType;
        public BestPlayerCategoryType CategoryType
        {
            get => categoryType;
            set => SetProperty(ref categoryType, value);
        }

        public BestPlayerItemVM(BestPlayer model, BestPlayerCategoryType categoryType)
        {
            Model = model;
            ImageUrl = model.PhotoPreviewUrl;
            Name = model.FullName;
            ActionsCount = model.Actions;
            // A null or non-numeric count parses to 0, so the label is chosen as for zero while
            // ActionsCount still shows the raw string.
            _ = int.TryParse(ActionsCount, out int actions);
            ActionsText = GetActionsText(actions, categoryType);
            CategoryType = categoryType;
        }

        /// <summary>
        /// Passes three localized forms, named One, Two and Five, to StringPostfixCase, which picks
        /// one of them by the count. Categories not listed fall through to the tackles forms.
        /// </summary>
        private string GetActionsText(int actionsCount, BestPlayerCategoryType categoryType)
        {
            switch (categoryType)
            {
                case BestPlayerCategoryType.Assistant:
                    return actionsCount.StringPostfixCase(MainResources.BestPlayerAssistantsActionOne, MainResources.BestPlayerAssistantsActionTwo, MainResources.BestPlayerAssistantsActionFive);

                case BestPlayerCategoryType.Scorer:
                    return actionsCount.StringPostfixCase(MainResources.BestPlayerScorersActionOne, MainResources.BestPlayerScorersActionTwo, MainResources.BestPlayerScorersActionFive);

                default:
                case BestPlayerCategoryType.Tackle:
                    return actionsCount.StringPostfixCase(MainResources.BestPlayerTacklesActionOne, MainResources.BestPlayerTacklesActionTwo, MainResources.BestPlayerTacklesActionFive);
            }
        }
    }
}
