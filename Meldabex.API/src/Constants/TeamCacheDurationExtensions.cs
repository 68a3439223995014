using Meldabex.API.Models;

namespace Meldabex.API.Constants
{
    public static class TeamCacheDurationExtensions
    {
        /// <summary>
        /// Short keeps a squad for a minute (live matches), Long for an hour.
        /// </summary>
        public static long ToSeconds(this TeamCacheDuration duration)
            => duration == TeamCacheDuration.Long ? 3600 : 60;
    }
}
