/*
 * Carries a list of notification events as one JSON string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Meldabex.API.Models;

namespace Meldabex.Core.Models.Bundles
	{
		public class SettingsEventsBundle : BaseBundle
			{
				public SettingsEventsBundle() { }

				public SettingsEventsBundle(List<NotificationEvent> events, NavigationType navigationType) : base(navigationType,
					new Dictionary<string, string> {{nameof(SettingsEventsEventsString), JsonConvert.SerializeObject(events)}}) { }

				public string SettingsEventsEventsString { get; set; }


				/// <summary>
				/// Returns null when the string is null or empty. Each read deserializes a fresh
				/// list, so edits to a returned list do not persist in the bundle.
				/// </summary>
				public List<NotificationEvent> Events
					{
						get
							{
								if (!SettingsEventsEventsString.IsNullOrEmtpy())
									return JsonConvert.DeserializeObject<List<NotificationEvent>>(SettingsEventsEventsString);
								return null;
							}
					}
			}
	}
