/*
 * Carries a photo news item either as an id or as a whole serialized PhotoNews, depending on the
 * constructor used.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Meldabex.API.Models;
using Meldabex.Core.Attributes;

namespace Meldabex.Core.Models.Bundles
	{
		public class PhotoNewsContentBundle : BaseBundle
			{
				public PhotoNewsContentBundle() { }

				/// <summary>
				/// Keyed with the literal "id", the same name as NewsID's DeeplinkProperty, not
				/// nameof(NewsID).
				/// </summary>
				public PhotoNewsContentBundle(string id, NavigationType navigationType) : base(navigationType, new Dictionary<string, string> {{"id", id}}) { }

				public PhotoNewsContentBundle(PhotoNews currentNews, NavigationType navigationType = NavigationType.None) : base(navigationType,
					new Dictionary<string, string> {{nameof(CurrentNewsModelString), JsonConvert.SerializeObject(currentNews)}}) { }

				public string CurrentNewsModelString { get; set; }

				/// <summary>
				/// Returns null when the JSON string is null or empty; otherwise each read
				/// deserializes a new PhotoNews.
				/// </summary>
				public PhotoNews CurrentModel
					{
						get
							{
								if (!CurrentNewsModelString.IsNullOrEmtpy())
									return JsonConvert.DeserializeObject<PhotoNews>(CurrentNewsModelString);
								return null;
							}
					}

				[DeeplinkProperty("id")] public string NewsID { get; set; }
			}
	}
