/*
 * Carries ticket orders serialized through the SerializeObject and DeserializeObject helpers,
 * together with a barcode and two flags stored as "True" or "False".
 */
using System.Collections.Generic;
using Meldabex.API.Models.Orders;
namespace Meldabex.Core.Models.Bundles
	{
		public class TicketsBundle : BaseBundle
			{
				public TicketsBundle() { }

				public TicketsBundle(NavigationType navigationType, List<TicketsOrderModel> tickets = null, bool subscriptions = true, string barcode = null, bool showTickesForNearestMatch = false) : base(navigationType,
					new Dictionary<string, string> {
						{nameof(TicketsStr), SerializeObject(tickets)},
						{nameof(Subscriptions), subscriptions.ToString()},
						{nameof(Barcode), barcode},
						{nameof(ShowTickesForNearestMatch), showTickesForNearestMatch.ToString()}
					}) { }


				/// <summary>
				/// Deserializes TicketsStr on every access; the tickets constructor argument
				/// defaults to null.
				/// </summary>
				public List<TicketsOrderModel> Tickets => DeserializeObject<List<TicketsOrderModel>>(TicketsStr);

				public string Barcode { get; set; }

				public string TicketsStr { get; set; }

				public bool Subscriptions { get; set; }
				public bool ShowTickesForNearestMatch { get; set; }
			}
	}
