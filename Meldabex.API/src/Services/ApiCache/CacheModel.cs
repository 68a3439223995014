using System;
using Realms;

namespace Meldabex.API.Services.ApiCache
{
    /// <summary>
    /// A cached GET answer, keyed by its url.
    /// </summary>
    public class CacheModel : RealmObject
    {
        [PrimaryKey]
        public string Url { get; set; }

        public byte[] Payload { get; set; }

        public DateTimeOffset ExpiresAt { get; set; }
    }
}
