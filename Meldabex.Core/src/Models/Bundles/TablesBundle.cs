/*
 * Carries team and tournament ids under literal keys that match the property names; the tournament
 * id may be null.
 */
using System.Collections.Generic;

namespace Meldabex.Core.Models.Bundles
	{
		public class TablesBundle : BaseBundle
			{
				public TablesBundle() { }

				public TablesBundle(NavigationType navigationType, string teamId, string tournamentId = null) : base(navigationType,
					new Dictionary<string, string> {["TeamId"] = teamId, ["TournamentId"] = tournamentId}) { }


				public string TeamId { get; set; }

				public string TournamentId { get; set; }
			}
	}
