/*
 * Carries a list of notification events with its sender. The list reference is stored as given, so
 * later changes the sender makes to it are visible to subscribers.
 */
using System.Collections.Generic;
using MvvmCross.Plugin.Messenger;
using Meldabex.API.Models;
namespace Meldabex.Core.Messages
	{
		public class NotificationEventsChangedMessage : MvxMessage
			{
				public NotificationEventsChangedMessage(object sender, List<NotificationEvent> events) : base(sender)
					{
						Events = events;
					}

				public List<NotificationEvent> Events { get; }
			}
	}
