using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
namespace Meldabex.Core.Extentions
	{
		public static class DeeplinkExtentions
			{
				/// <summary>
				/// Returns null for null or empty input. The returned route still includes the last
				/// segment, and parameter keys and values are URL-decoded, so "x=a%20b" gives "a
				/// b".
				/// </summary>
				public static Tuple<string, List<string>, Dictionary<string, string>> ParseDeeplink(this string deeplink)
					{
						if (string.IsNullOrEmpty(deeplink))
							return null;
						// Without "://", IndexOf returns -1 and Substring throws
						// ArgumentOutOfRangeException.
						var urlScheme = deeplink.Substring(0, deeplink.IndexOf("://", System.StringComparison.Ordinal));

						var deeplinkScheme = deeplink.Substring(deeplink.IndexOf("://", System.StringComparison.Ordinal) + 3);

						var routing = deeplinkScheme.Contains("/") ? deeplinkScheme.Split('/').ToList() : new List<string>();
						var routingScheme = routing.IsNullOrEmpty() ? deeplinkScheme : routing.Last();

						var parameters = new Dictionary<string, string>();

						// ToDictionary throws on a repeated key, and a pair without '=' throws
						// when index 1 is read.
						if (!routingScheme.IsNullOrEmpty() && routingScheme.Contains('='))
							parameters = routingScheme.Split('&').ToDictionary(x => HttpUtility.UrlDecode(x.Split('=')[0]), x => HttpUtility.UrlDecode(x.Split('=')[1]));

						return new Tuple<string, List<string>, Dictionary<string, string>>(urlScheme, routing, parameters);
					}

				/// <summary>
				/// Parses query as a query string and returns the value for param, or null when
				/// that key is absent.
				/// </summary>
				public static string GetParamValue(this string query, string param)
					{
						var uri = HttpUtility.ParseQueryString(query);
						return uri.Get(param);
					}

				/// <summary>
				/// Differs from the tuple version: it decodes only %3A, %2F, %3D and %26 up front,
				/// leaves other escapes such as %20 in place, and drops the last segment from
				/// routing. A null deeplink throws at the first Replace.
				/// </summary>
				public static void ParseDeeplink(this string deeplink, out string urlScheme, out List<string> routing, out Dictionary<string, string> urlParameters)
					{
						// Decoding
						deeplink = deeplink.Replace("%3A", ":")
							.Replace("%2F", "/")
							.Replace("%3D", "=")
							.Replace("%26", "&");

						urlScheme = deeplink.Substring(0, deeplink.IndexOf("://", System.StringComparison.Ordinal));

						var deeplinkScheme = deeplink.Substring(deeplink.IndexOf("://", System.StringComparison.Ordinal) + 3); // ignore the :// symbols

						routing = deeplinkScheme.Contains("/") ? deeplinkScheme.Split('/').ToList() : new List<string>();
						var routingScheme = routing.IsNullOrEmpty() ? deeplinkScheme : routing.Last();

						if (!routing.IsNullOrEmpty()) routing.RemoveAt(routing.Count - 1); // remove routingScheme

						urlParameters = new Dictionary<string, string>();

						// These keys and values are not URL-decoded, unlike in the tuple version.
						if (!routingScheme.IsNullOrEmpty() && routingScheme.Contains('='))
							urlParameters = routingScheme.Split('&').ToDictionary(x => x.Split('=')[0], x => x.Split('=')[1]);
					}
			}
	}
