// Stand-in for Microsoft.AppCenter, Microsoft.AppCenter.Crashes and Microsoft.AppCenter.Analytics (not served here): written from this app's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using DeviceServices;

namespace Microsoft.AppCenter
{
    /// <summary>
    /// Nothing is sent anywhere: the start is recorded in DeviceLog.
    /// </summary>
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
            DeviceLog.Record("appcenter", "started: " + string.Join(", ", services.Select(s => s.Name)));
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>
    /// A reported error is recorded in DeviceLog with its properties.
    /// </summary>
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var text = exception.GetType().Name + ": " + exception.Message + (exception.StackTrace != null ? "\n" + exception.StackTrace : string.Empty);
            if (properties != null && properties.Count > 0)
                text += " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
            DeviceLog.Record("crash", text);
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    /// <summary>
    /// An event is recorded in DeviceLog with its properties.
    /// </summary>
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            var text = name;
            if (properties != null && properties.Count > 0)
                text += " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
            DeviceLog.Record("analytics", text);
        }
    }
}
