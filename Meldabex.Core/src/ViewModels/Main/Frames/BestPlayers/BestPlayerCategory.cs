/*
 * Turns a best-player category type into a tab. It stores the type and sets the tab caption to a
 * localized name chosen by that type.
 */
using Meldabex.API.Models;
using Meldabex.Core.Models;
using Meldabex.Core.Resources.Main;
using Meldabex.Core.ViewModels;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Main.Frames.BestPlayers
{
    public class BestPlayerCategory : Category, ITabViewModel
    {
        public BestPlayerCategoryType Category { get; }

        private string GetCategoryName(BestPlayerCategoryType categoryType)
        {
            switch (categoryType)
            {
                case BestPlayerCategoryType.Assistant: return MainResources.BestPlayerCategoryAssistants;
                case BestPlayerCategoryType.Scorer: return MainResources.BestPlayerCategoryScorers;
                // Any value other than Assistant or Scorer, including one not declared in the
                // enum, gets the tackles caption.
                default:
                case BestPlayerCategoryType.Tackle: return MainResources.BestPlayerCategoryTackles;
            }
        }

        public BestPlayerCategory(BestPlayerCategoryType categoryType)
        {
            Category = categoryType;
            // The caption is taken from the argument once, at construction.
            Tab = GetCategoryName(categoryType);
        }
    }
}
