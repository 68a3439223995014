using System.Collections.Generic;
using System.Diagnostics;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using WellaNor.Base.Core.Messages.Analytics;
using WellaNor.Base.Core.Models.Analytics;

namespace WellaNor.Base.Core.Services.Analytics
{
    /// <summary>
    /// Sends no data anywhere itself: each notification is logged and published on the messenger
    /// as the matching analytics message, for the platform's subscribers to pass on. Before the
    /// messenger is registered, notifications are only logged.
    /// </summary>
    public class AnalyticsNotifyingService : IAnalyticsNotifyingService
    {
        public void NotifyApp(AppState state, Dictionary<string, string> data = null)
        {
            Publish(new AppAnalyticsMessage(this, state, Data(data)), $"app {state}");
        }

        public void NotifyScreen(string screenName, ScreenState state, Dictionary<string, string> data = null)
        {
            Publish(new ScreenAnalyticsMessage(this, screenName, state, Data(data)), $"screen {screenName} {state}");
        }

        public void NotifyEventIsHandled(string category, string action, string label = null, object model = null, Dictionary<string, string> data = null)
        {
            Publish(new EventAnalyticsMessage(this, category, action, label, model, Data(data)), $"event {category} {action} {label}");
        }

        public void NotifyExceptionHandled(string message, string stackTrace, bool isFatal, Dictionary<string, string> data = null)
        {
            Publish(new ExceptionAnalyticsMessage(this, message, stackTrace, isFatal, Data(data)), $"exception {message} fatal={isFatal}");
        }

        /// <summary>
        /// The subscribers copy a message's data, so a notification without data carries an empty one.
        /// </summary>
        private static Dictionary<string, string> Data(Dictionary<string, string> data) => data ?? new Dictionary<string, string>();

        private static void Publish(BaseAnalyticsMessage message, string logLine)
        {
            Debug.WriteLine("[Analytics] " + logLine);

            if (Mvx.IoCProvider != null && Mvx.IoCProvider.TryResolve(out IMvxMessenger messenger))
                messenger.Publish(message);
        }
    }
}
