/*
 * Tabs of a match screen: live, composition and statistics.
 */
namespace Meldabex.Core.ViewModels.Matches.Match.Items.Abstract
{
    public enum MatchTabType
    {
        Live,
        Composition,
        Statistics
    }
}
