/*
 * Forwards analytics events to Firebase Analytics. The two shorter SendEvent overloads feed the
 * dictionary overload, which copies each pair into an Android Bundle as a string before logging.
 * SetScreenNameAndClass reports a screen view as a screen_view event carrying screen_name and
 * screen_class.
 */
using Android.App;
using Android.OS;
using Firebase.Analytics;
using Meldabex.Core.Services.Analytics;
using IDictionary = System.Collections.Generic.IDictionary<string, string>;

namespace Meldabex.Droid.Phone.Services.Implementation
{
    public class FirebaseAnalytics : IFirebaseAnalytics
    {
        public void SendEvent(string eventId)
        {
            // A null dictionary logs the event without parameters.
            SendEvent(eventId, null);
        }

        public void SendEvent(string eventId, string paramName, string value)
        {
            // Dictionary.Add rejects a null key, so a null paramName throws here before anything
            // is logged.
            SendEvent(eventId, new System.Collections.Generic.Dictionary<string, string> { { paramName, value } });
        }
        
        public void SendEvent(string eventId, IDictionary parameters)
        {
            var firebase = Firebase.Analytics.FirebaseAnalytics.GetInstance(Application.Context);

            if (parameters == null)
            {
                firebase.LogEvent(eventId, null);
            }
            else
            {
                var bundle = new Bundle();
                foreach (var key in parameters.Keys)
                {
                    bundle.PutString(key, parameters[key]);
                }
                firebase.LogEvent(eventId, bundle);
            }
        }

        public void SetScreenNameAndClass(string screenName, string screenClass)
        {
            // A call without a screen class sends nothing at all.
            if (screenClass.IsNullOrEmpty()) return;

            SendEvent("screen_view", new System.Collections.Generic.Dictionary<string, string> { { "screen_name", screenName }, { "screen_class", screenClass } });

        }
    }
}
