/*
 * Holds an optional stadium-service type string. One constructor passes an empty dictionary and
 * the other sets only that type.
 */
using System.Collections.Generic;
using Meldabex.Core.Attributes;

namespace Meldabex.Core.Models.Bundles
	{
		public class StadiumServiceBundle : BaseBundle
			{
				public StadiumServiceBundle() { }

				public StadiumServiceBundle(NavigationType navigationType) : base(navigationType, new Dictionary<string, string>()) { }

				public StadiumServiceBundle(NavigationType navigationType, string deeplinkType) : base(navigationType,
					new Dictionary<string, string> {[nameof(StadiumServiceDeeplinkType)] = deeplinkType}) { }


				[DeeplinkProperty("type")] public string StadiumServiceDeeplinkType { get; set; }
			}
	}
