/*
 * Carries a match id and an editable flag, which travels as "True" or "False".
 */
using System.Collections.Generic;
namespace Meldabex.Core.Models.Bundles
	{
		public class VoteBundle : BaseBundle
			{
				public VoteBundle() { }

				public VoteBundle(string matchId, NavigationType navigationType, bool editable) : base(navigationType,
					new Dictionary<string, string> {{nameof(MatchId), matchId}, {nameof(Editable), editable.ToString()}}) { }

				public string MatchId { get; set; }

				public bool Editable { get; set; }
			}
	}
