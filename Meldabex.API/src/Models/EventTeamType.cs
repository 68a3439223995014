/*
 * Four team roles in an event, numbered 0 to 3 in declared order.
 */
namespace Meldabex.API.Models
{
    public enum EventTeamType
    {
        Home,
        OnTheRoad,
        OwnTeam,
        Opponent
    }
}
