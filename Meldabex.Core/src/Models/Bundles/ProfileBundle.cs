/*
 * Carries a PublicProfile as a JSON string and rebuilds it on demand.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Meldabex.API.Models;

namespace Meldabex.Core.Models.Bundles
	{
		public class ProfileBundle : BaseBundle
			{
				public ProfileBundle() { }

				public ProfileBundle(PublicProfile profile, NavigationType navigationType) : base(navigationType,
					new Dictionary<string, string> {{nameof(PublicProfileString), JsonConvert.SerializeObject(profile)}}) { }

				public string PublicProfileString { get; set; }

				/// <summary>
				/// Null when the string is null or empty; otherwise each read yields a newly
				/// deserialized profile.
				/// </summary>
				public PublicProfile Profile
					{
						get
							{
								if (!PublicProfileString.IsNullOrEmtpy())
									return JsonConvert.DeserializeObject<PublicProfile>(PublicProfileString);
								return null;
							}
					}
			}
	}
