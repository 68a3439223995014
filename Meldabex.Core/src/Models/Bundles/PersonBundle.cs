/*
 * Passes person navigation data as a string dictionary whose keys come from nameof of its
 * properties. The TeamPlayer travels as JSON, the person type as its integer text and the media
 * flag as "True" or "False". The parameterless constructor leaves every property empty for later
 * filling.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Meldabex.API.Models;
using Meldabex.Core.Attributes;

namespace Meldabex.Core.Models.Bundles
	{
		public class PersonBundle : BaseBundle
			{
				public PersonBundle() { }

				public PersonBundle(NavigationType navigationType, string teamId, TeamPlayer model, PersonType personType = PersonType.Player, bool isMediaEnabled = true) : base(navigationType,
					new Dictionary<string, string>
						{
							{nameof(TeamId), teamId},
							{nameof(ModelRawString), JsonConvert.SerializeObject(model)},
							{nameof(PersonType), ((int) personType).ToString()},
							{nameof(IsMediaEnabled), isMediaEnabled.ToString()}
						}) { }


				public string ModelRawString { get; set; }

				[DeeplinkProperty("team_id")] public string TeamId { get; set; }

				/// <summary>
				/// Deserializes on every read, so each access returns a new TeamPlayer instance.
				/// </summary>
				public TeamPlayer Model => JsonConvert.DeserializeObject<TeamPlayer>(ModelRawString);

				public PersonType PersonType { get; set; }

				public bool IsMediaEnabled { get; set; }


				/// <summary>
				/// Neither this nor PersonDeepLinkType is set by the constructor; only their
				/// DeeplinkProperty names tag them.
				/// </summary>
				[DeeplinkProperty("id")] public string PersonId { get; set; }

				[DeeplinkProperty("type")] public string PersonDeepLinkType { get; set; }
			}
	}
