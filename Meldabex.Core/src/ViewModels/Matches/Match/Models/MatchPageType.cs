/*
 * Match page kinds, with Unknown as the zero default.
 */
namespace Meldabex.Core.ViewModels.Matches.Match.Models
{
    public enum MatchPageType
    {
        Unknown,
        Information,
        Totalizator,
        Messenger,
        Teams,
        Statistics,
        Socials,
        Media
    }
}
