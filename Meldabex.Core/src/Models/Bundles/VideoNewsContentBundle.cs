/*
 * Carries video news in one of three forms chosen by the constructor: an id under "id", a
 * serialized VideoNews, or a serialized MediaVideo. Each constructor sets only its own key, so the
 * other forms stay unset.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Meldabex.API.Models;
using Meldabex.Core.Attributes;

namespace Meldabex.Core.Models.Bundles
	{
		public class VideoNewsContentBundle : BaseBundle
			{
				public VideoNewsContentBundle() { }

				public VideoNewsContentBundle(string id, NavigationType navigationType = NavigationType.None) : base(navigationType, new Dictionary<string, string> {{"id", id}}) { }


				public string CurrentNewsModelString { get; set; }

				/// <summary>
				/// Null unless the VideoNews constructor filled CurrentNewsModelString; each read
				/// deserializes anew.
				/// </summary>
				public VideoNews CurrentModel
					{
						get
							{
								if (!CurrentNewsModelString.IsNullOrEmtpy())
									return JsonConvert.DeserializeObject<VideoNews>(CurrentNewsModelString);
								return null;
							}
					}

				public string CurrentMediaVideoString { get; set; }

				public VideoNewsContentBundle(VideoNews currentNews, NavigationType navigationType = NavigationType.None) : base(navigationType,
					new Dictionary<string, string> {{nameof(CurrentNewsModelString), JsonConvert.SerializeObject(currentNews)}}) { }

				public VideoNewsContentBundle(MediaVideo mediaVideo, NavigationType navigationType) : base(navigationType,
					new Dictionary<string, string> {{nameof(CurrentMediaVideoString), JsonConvert.SerializeObject(mediaVideo)}}) { }

				/// <summary>
				/// Null unless the MediaVideo constructor filled CurrentMediaVideoString; each read
				/// returns a new object.
				/// </summary>
				public MediaVideo MediaVideo
					{
						get
							{
								if (!CurrentMediaVideoString.IsNullOrEmtpy())
									return JsonConvert.DeserializeObject<MediaVideo>(CurrentMediaVideoString);
								return null;
							}
					}

				[DeeplinkProperty("id")] public string NewsID { get; set; }
			}
	}
