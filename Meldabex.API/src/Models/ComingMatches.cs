namespace Meldabex.API.Models
{
    /// <summary>
    /// The answer of IMatchesService.LoadComingMatch. No caller reads a member of it yet, so it
    /// declares none.
    /// </summary>
    public class ComingMatches
    {
    }
}
