/*
 * JSON model for one championship's top players: its name, its icon, a team id, and separate
 * player lists for scorers, assistants and tackles.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Meldabex.API.Models
{
        public class ChampionshipBestPlayers
        {
            [JsonProperty("ChampionshipName")]
            public string ChampionshipName { get; set; }
            
            [JsonProperty("ChampionshipIcon")]
            public string ChampionshipIcon { get; set; }
            
            [JsonProperty("TeamId")]
            public string TeamId { get; set; }
            
            /// <summary>
            /// Stays null when the JSON omits the key, because no list is created here.
            /// </summary>
            [JsonProperty("Scorers")]
            public List<BestPlayer> Scorers { get; set; }
            
            [JsonProperty("Assistants")]
            public List<BestPlayer> Assistants { get; set; }
            
            [JsonProperty("Tackles")]
            public List<BestPlayer> Tackles { get; set; }
        }
}
