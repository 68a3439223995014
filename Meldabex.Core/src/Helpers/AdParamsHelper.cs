/*
 * Builds the parameter dictionary for a banner request and optionally marks its traffic level.
 * Callers create the defaults first and then pass the dictionary to AppendTrafficIfNeeded, which
 * may overwrite one entry.
 */
using System.Collections.Generic;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
namespace Meldabex.Core.Helpers
	{
		public static class AdParamsHelper
			{
				#region Const

				private const string HighTraffic = "high_traffic";
				private const string MidTraffic  = "mid_traffic";

				#endregion

				#region Help Methods

				/// <summary>
				/// Returns a new dictionary on each call, so a caller's changes never reach another
				/// caller; only adf_p1 varies with the argument.
				/// </summary>
				public static Dictionary<string, string> CreateDefaultParameters(string adfP1)
					{
						return new Dictionary<string, string> {
							{"adf_ownerid", "ADFOX_OWNER_ID"},
							{"adf_p1", adfP1},
							{"adf_p2", "fhmc"},
							{"adf_pt", "b"},
							{"adf_pd", ""},
							{"adf_pw", ""},
							{"adf_pv", ""},
							{"adf_prr", ""},
							{"adf_pdw", ""},
							{"adf_pdh", ""},
							{"adf_puid1", ""},
							{"adf_puid2", ""}
						};
					}

				/// <summary>
				/// Positions inside the IsFromMatchCenter range keep adf_puid2 unchanged; any other
				/// position gets "high_traffic" when isHeightTraffic is true and "mid_traffic"
				/// otherwise. The indexer assignment also works if the key is missing.
				/// </summary>
				public static void AppendTrafficIfNeeded(Dictionary<string, string> parameters, AFBannerPosition position, bool isHeightTraffic = false)
					{
						if (!position.IsFromMatchCenter())
							parameters["adf_puid2"] = isHeightTraffic ? HighTraffic : MidTraffic;
					}

				#endregion
			}
	}
