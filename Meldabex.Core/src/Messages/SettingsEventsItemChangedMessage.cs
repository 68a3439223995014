/*
 * Carries one NotificationEvent, and its constructor accepts only a SettingsEventsItemViewModel as
 * the sender, so only that view model type can publish it.
 */
using MvvmCross.Plugin.Messenger;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Cabinet.Settings.Events;

namespace Meldabex.Core.Messages
	{
		public class SettingsEventsItemChangedMessage : MvxMessage
			{
				public SettingsEventsItemChangedMessage(SettingsEventsItemViewModel sender, NotificationEvent @event) : base(sender)
					{
						Event = @event;
					}

				public NotificationEvent Event { get; }
			}
	}
