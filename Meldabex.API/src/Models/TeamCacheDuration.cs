/*
 * Three cache lifetimes for team data, numbered 0 to 2: Short, Long, FiveMinutes.
 */
namespace Meldabex.API.Models
{
    public enum TeamCacheDuration
    {
        Short,
        Long,
        FiveMinutes
    }
}
