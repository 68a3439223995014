/*
 * Passes search text to the next screen under the key "SearchText".
 */
using System.Collections.Generic;
namespace Meldabex.Core.Models.Bundles
	{
		public class SearchBundle : BaseBundle
			{
				public SearchBundle() { }
				public SearchBundle(NavigationType type, string searchText) :
					base(type, new Dictionary<string, string>
							{
									{nameof(SearchText), searchText}
						}) { }
				public string SearchText { get; set; }
			}
	}
