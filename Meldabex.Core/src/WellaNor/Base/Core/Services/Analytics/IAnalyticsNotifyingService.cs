/*
 * Analytics sink for app state changes, screen state changes, handled events and handled
 * exceptions, each with optional extra string data.
 */
using System.Collections.Generic;
using WellaNor.Base.Core.Models.Analytics;

namespace WellaNor.Base.Core.Services.Analytics
{
    public interface IAnalyticsNotifyingService
    {
        void NotifyApp(AppState state, Dictionary<string, string> data = null);
        void NotifyScreen(string screenName, ScreenState state, Dictionary<string, string> data = null);
        /// <summary>
        /// Only category and action are required; label, model and data default to null.
        /// </summary>
        void NotifyEventIsHandled(string category, string action, string label = null, object model = null, Dictionary<string, string> data = null);
        void NotifyExceptionHandled(string message, string stackTrace, bool isFatal, Dictionary<string, string> data = null);
    }
}
