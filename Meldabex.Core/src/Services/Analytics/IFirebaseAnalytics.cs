/*
 * Sends events with no parameters, one named parameter or a dictionary of them, and sets the
 * current screen name and class.
 */
using System.Collections.Generic;

namespace Meldabex.Core.Services.Analytics
{
	public interface IFirebaseAnalytics
	{
		void SendEvent(string eventId);
		void SendEvent(string eventId, string paramName, string value);
		void SendEvent(string eventId, IDictionary<string, string> parameters);

		void SetScreenNameAndClass(string screenName, string screenClass);
	}
}
