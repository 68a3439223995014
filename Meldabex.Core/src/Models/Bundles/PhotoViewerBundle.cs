/*
 * Passes a set of images to a photo viewer as JSON, with the starting index as text and an
 * optional description and web address, which may be null in the dictionary.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Meldabex.API.Models;

namespace Meldabex.Core.Models.Bundles
	{
		public class PhotoViewerBundle : BaseBundle
			{
				public PhotoViewerBundle() { }

				public PhotoViewerBundle(NavigationType navigationType, IEnumerable<Image> images, int defaultIndex = 0, string description = null, string webUrl = null)
					: base(navigationType, new Dictionary<string, string>
							{
								{nameof(ImagesRawString), JsonConvert.SerializeObject(images)},
								{nameof(SelectedIndex), defaultIndex.ToString()},
								{nameof(Description), description},
								{nameof(WebUrl), webUrl}
							}) { }


				public string ImagesRawString { get; set; }

				/// <summary>
				/// Parses ImagesRawString again on every access, with no check for an empty string.
				/// </summary>
				public IEnumerable<Image> Images => JsonConvert.DeserializeObject<IEnumerable<Image>>(ImagesRawString);

				public string Description { get; set; }

				public string WebUrl { get; set; }

				/// <summary>
				/// Filled from defaultIndex.ToString(), so 0 travels as "0".
				/// </summary>
				public int SelectedIndex { get; set; }
			}
	}
