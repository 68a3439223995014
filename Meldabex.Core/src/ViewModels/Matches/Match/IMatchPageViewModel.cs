/*
 * Match page contract; API.Models.Match is spelled out because Match also names this namespace.
 */
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Matches.Match.Models;

namespace Meldabex.Core.ViewModels.Matches.Match
{
    public interface IMatchPageViewModel
    {
        API.Models.Match Model { get; }
        MatchPageType Type { get; }
        bool Started { get; }
    }
}
