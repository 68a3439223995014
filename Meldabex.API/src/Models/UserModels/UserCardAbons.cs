/*
 * Wraps the list of season passes found under the "ABON" key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Meldabex.API.Models.UserModels
{
    public sealed class UserCardAbons
    {
        [JsonProperty("ABON")]
        public List<UserCardAbonModel>? Abons { get; set; }
    }
}
