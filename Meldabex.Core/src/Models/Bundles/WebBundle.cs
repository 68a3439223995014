/*
 * Carries either raw HTML or a page address with a title, a token flag and an optional back
 * address. Which fields are filled depends on the constructor.
 */
using System.Collections.Generic;
using Meldabex.Core.Attributes;

namespace Meldabex.Core.Models.Bundles
	{
		public class WebBundle : BaseBundle
			{
				public WebBundle() { }

				public WebBundle(NavigationType navigationType, string html) : base(navigationType, new Dictionary<string, string> {[nameof(Html)] = html}) { }

				public WebBundle(NavigationType navigationType, string url, string title, bool requiresOtt = false, string backUrl = null) : base(navigationType,
					new Dictionary<string, string>
						{
							[nameof(Url)] = url,
							[nameof(Title)] = title,
							[nameof(RequiresOttStr)] = requiresOtt.ToString(),
							[nameof(BackUrl)] = backUrl
						}) { }


				public string Html { get; set; }

				[DeeplinkProperty("title")] public string Title { get; set; }

				[DeeplinkProperty("url")] public string Url { get; set; }

				public string RequiresOttStr { get; set; }

				/// <summary>
				/// Parses the stored text and gives false when it is null or unparsable; "True"
				/// from bool.ToString parses back to true.
				/// </summary>
				public bool RequiresOtt => bool.TryParse(RequiresOttStr, out var result) ? result : false;

				public string BackUrl { get; set; }
			}
	}
