using System;
using Realms;

namespace Meldabex.API.Services.ApiCache
{
    /// <summary>
    /// A cached POST answer, keyed by its url and the hash of its body.
    /// </summary>
    public class RequestModel : RealmObject
    {
        [PrimaryKey]
        public string Key { get; set; }

        public string Url { get; set; }

        public byte[] Payload { get; set; }

        public DateTimeOffset ExpiresAt { get; set; }
    }
}
