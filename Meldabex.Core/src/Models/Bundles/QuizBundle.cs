/*
 * Carries a quiz id under the key "Id", which nameof takes from the property also tagged with
 * DeeplinkProperty("id").
 */
using System.Collections.Generic;
using Meldabex.Core.Attributes;

namespace Meldabex.Core.Models.Bundles
	{
		public class QuizBundle : BaseBundle
			{
				public QuizBundle() { }

				public QuizBundle(string id, NavigationType navigationType) : base(navigationType, new Dictionary<string, string> {{nameof(Id), id}}) { }

				[DeeplinkProperty("id")] public string Id { get; set; }
			}
	}
