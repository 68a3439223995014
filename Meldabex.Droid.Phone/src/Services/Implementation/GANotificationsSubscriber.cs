/*
 * Bridges analytics messages from the MvvmCross messenger to a Google Analytics tracker. Once the
 * messenger is registered, the class subscribes to screen and event messages. Each message becomes
 * one hit sent through the Tracker created in the constructor.
 */
using System;
using WellaNor.Base.Core.Messages.Analytics;
using Android.App;
using Android.Gms.Analytics;
using MvvmCross;
using MvvmCross.Plugin.Messenger;

namespace Meldabex.Droid.Phone.Services.Implementation
{
    public class GANotificationsSubscriber : IGANotificationsSubscriber
    {
        public Tracker Tracker { get; private set; }

        /// <summary>
        /// The messenger holds subscriptions weakly by default, so these tokens are kept in fields
        /// to keep both subscriptions alive as long as this object lives.
        /// </summary>
        MvxSubscriptionToken _screenToken, _eventToken;
        public GANotificationsSubscriber()
        {
            Mvx.IoCProvider.CallbackWhenRegistered((IMvxMessenger messenger) =>
            {
                _screenToken = messenger.Subscribe<ScreenAnalyticsMessage>(HandleScreenNotification);
                _eventToken = messenger.Subscribe<EventAnalyticsMessage>(HandleEventNotification);
            });

            var analytics = GoogleAnalytics.GetInstance(Application.Context);
            // Queued hits are dispatched every 300 seconds.
            analytics.SetLocalDispatchPeriod(300);

            Tracker = analytics.NewTracker("UA-XXXXXXX-X");
            Tracker.EnableExceptionReporting(false);
            Tracker.EnableAdvertisingIdCollection(false);
            Tracker.EnableAutoActivityTracking(true);
        }

        private void HandleScreenNotification(ScreenAnalyticsMessage msg)
        {
            Tracker.SetScreenName(msg.ScreenName);
            // The screen name set on the tracker stays set and also applies to hits sent after
            // this one.
            Tracker.Send(new HitBuilders.ScreenViewBuilder().Build());
        }
        private void HandleEventNotification(EventAnalyticsMessage msg)
        {
            var builder = new HitBuilders.EventBuilder();
            builder.SetCategory(msg.Category);
            builder.SetAction(msg.Action);
            builder.SetLabel(msg.Label);

            Tracker.Send(builder.Build());
        }
    }
}
