/*
 * Builds event item view models for a match asynchronously, typed as items of the match info
 * section.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Main.Items.ClosestMatch;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;

namespace Meldabex.Core.Services
{
    public interface IClosestMatchEventService
    {
        Task<IEnumerable<EventItemViewModel>> LoadEvents(Match match);
    }
}
