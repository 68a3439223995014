/*
 * Carries a list of media videos as JSON. One constructor omits the dictionary entirely and passes
 * only the navigation type.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Meldabex.API.Models;

namespace Meldabex.Core.Models.Bundles
	{
		public class VideoNewsBundle : BaseBundle
			{
				public VideoNewsBundle() { }

				public VideoNewsBundle(NavigationType navigationType) : base(navigationType) { }

				public VideoNewsBundle(NavigationType navigationType, List<MediaVideo> mediaVideos)
					: base(navigationType, new Dictionary<string, string> {{nameof(CurrentMediaVideoString), JsonConvert.SerializeObject(mediaVideos)}}) { }


				public string CurrentMediaVideoString { get; set; }

				/// <summary>
				/// Null when the string is null or empty; otherwise each read deserializes a new
				/// list.
				/// </summary>
				public List<MediaVideo> MediaVideos
					{
						get
							{
								if (!CurrentMediaVideoString.IsNullOrEmtpy())
									return JsonConvert.DeserializeObject<List<MediaVideo>>(CurrentMediaVideoString);
								return null;
							}
					}
			}
	}
