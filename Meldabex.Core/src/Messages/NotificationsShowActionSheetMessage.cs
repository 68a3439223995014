/*
 * Carries one Notification with its sender; the private setter means only the constructor assigns
 * it.
 */
using MvvmCross.Plugin.Messenger;
using Meldabex.API.Models;

namespace Meldabex.Core.Messages
	{
		public class NotificationsShowActionSheetMessage : MvxMessage
			{
				public NotificationsShowActionSheetMessage(object sender, Notification notification) : base(sender)
					{
						Notification = notification;
					}

				public Notification Notification { get; private set; }
			}
	}
