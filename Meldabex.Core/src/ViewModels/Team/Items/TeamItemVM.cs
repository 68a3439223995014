/*
 * Flattens a TeamPlayer into display strings for one roster row.
 */
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.Core.Resources.Team;

namespace Meldabex.Core.ViewModels.Team.Items
{
    public class TeamItemVM : MvxViewModel
    {
        internal TeamPlayer Model { get; }
        public string PhotoUrl { get; }
        public string Number { get; }
        public string Name { get; }
        public string AgeCitizenship { get; }

        public TeamItemVM(TeamPlayer model)
        {
            Model = model;
            PhotoUrl = model.PhotoPreviewUrl;
            // Number is null when the player has none, not an empty string.
            Number = model.Number.HasValue ? model.Number.Value.ToString() : null;
            Name = model.FullName;
            // With an age, the text is the age, then the word form that StringPostfixCase picks
            // from the three resources for that number, a comma, and the citizenship. Without an
            // age, the text is the citizenship alone.
            if (model.Age != null)
            {
                AgeCitizenship = $"{model.Age} {model.Age.Value.StringPostfixCase(TeamResources.OneAge, TeamResources.TwoAge, TeamResources.FiveAge)}, {model.Citizenship}";
            }
            else
            {
                AgeCitizenship = model.Citizenship;
            }
        }
    }
}
