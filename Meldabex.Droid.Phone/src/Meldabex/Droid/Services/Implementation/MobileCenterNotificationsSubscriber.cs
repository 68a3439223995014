/*
 * Forwards app, screen, custom-event and handled-exception messages from the MvvmCross messenger
 * to App Center Analytics. The constructor starts App Center with Analytics and Crashes at once.
 * It defers the four subscriptions until IMvxMessenger is registered. Each handler runs on a
 * thread-pool thread, copies the message's Data, adds fixed keys and tracks an event whose name
 * comes from a state mapping or from the message.
 */
using System;
using System.Collections.Generic;
using WellaNor.Base.Core.Messages.Analytics;
using WellaNor.Base.Core.Models.Analytics;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using MvvmCross;
using MvvmCross.Plugin.Messenger;

namespace Meldabex.Droid.Services.Implementation
{
	public class MobileCenterNotificationsSubscriber : IMobileCenterNotificationsSubscriber
	{
		/// <summary>
		/// The tokens are held in fields so the subscriptions stay alive, because the MvvmCross
		/// messenger subscribes weakly by default.
		/// </summary>
		private MvxSubscriptionToken _screenToken;
		private MvxSubscriptionToken _eventToken;
		private MvxSubscriptionToken _appToken;
        private MvxSubscriptionToken _exceptionToken;

        /// <summary>
        /// The messenger is resolved again on every access, so it works only after IMvxMessenger is
        /// registered. The constructor reads it only inside the registration callback.
        /// </summary>
        protected IMvxMessenger Messenger { get { return Mvx.IoCProvider.Resolve<IMvxMessenger>(); } }

        public MobileCenterNotificationsSubscriber()
		{
			Mvx.IoCProvider.CallbackWhenRegistered<IMvxMessenger>(() => {
				_appToken = Messenger.SubscribeOnThreadPoolThread<AppAnalyticsMessage>(HandleAppNotification);
				_screenToken = Messenger.SubscribeOnThreadPoolThread<ScreenAnalyticsMessage>(HandleScreenNotification);
				_eventToken = Messenger.SubscribeOnThreadPoolThread<EventAnalyticsMessage>(HandleEventNotification);
				_exceptionToken = Messenger.SubscribeOnThreadPoolThread<ExceptionAnalyticsMessage>(HandleExceptionNotification);
			});

            AppCenter.Start("<APP_CENTER_APP_SECRET>",
                   typeof(Analytics), typeof(Crashes));
        }

		/// <summary>
		/// A state with no mapping returns an empty event name, which HandleAppNotification still
		/// passes to TrackEvent.
		/// </summary>
		private string GetAppEvent(AppState state)
		{
			switch (state)
			{
				case AppState.Started: 
					return "app_started";
				case AppState.WillTerminate: 
					return "app_finished";
				case AppState.DidEnterBackground: 
					return "app_enter_background";
				case AppState.WillEnterForeground: 
					return "app_enter_foreground";
				default: 
					return string.Empty;
			}
		}

		private string GetScreenEvent(ScreenState state)
		{
			switch (state)
			{
				case ScreenState.Opened:
					return "screen_opened";
				case ScreenState.Closed:
					return "screen_closed";
				case ScreenState.Appeared:
					return "screen_appeared";
				case ScreenState.Disappeared:
					return "screen_disappeared";
				default:
					return string.Empty;
			}
		}


		private void HandleAppNotification(AppAnalyticsMessage msg)
		{
			// Data is copied so that the added keys do not change the message. Dictionary.Add
			// throws if msg.Data already contains a "Category" key, and the handlers below behave
			// the same way for their keys.
			var data = new Dictionary<string, string>(msg.Data);
			data.Add("Category", "app");
			Analytics.TrackEvent(GetAppEvent(msg.State), data);
		}

		private void HandleScreenNotification(ScreenAnalyticsMessage msg)
		{
			var data = new Dictionary<string, string>(msg.Data);
			data.Add("Category", "screen");
			data.Add("Label", msg.ScreenName);

			Analytics.TrackEvent(GetScreenEvent(msg.ScreenState), data);
		}

		private void HandleEventNotification(EventAnalyticsMessage msg)
		{
			var data = new Dictionary<string, string>(msg.Data);
            data.Add("Category", msg.Category);
            data.Add("Label", msg.Label);
			Analytics.TrackEvent(msg.Action, data);
		}

		/// <summary>
		/// Handled exceptions become an ordinary Analytics event named "exception_handled",
		/// carrying the message and stack trace as properties. They are not reported through
		/// Crashes.
		/// </summary>
		private void HandleExceptionNotification(ExceptionAnalyticsMessage msg)
        {
            var data = new Dictionary<string, string>(msg.Data);
			data.Add("Message", msg.Message);
			data.Add("StackTrace", msg.StackTrace);
            Analytics.TrackEvent("exception_handled", data);
		}
	}
}
