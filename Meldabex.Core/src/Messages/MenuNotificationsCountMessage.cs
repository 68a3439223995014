/*
 * MvvmCross message that carries an integer count with its sender, fixed when the message is
 * constructed.
 */
using MvvmCross.Plugin.Messenger;
namespace Meldabex.Core.Messages
	{
		public class MenuNotificationsCountMessage : MvxMessage
			{
				public MenuNotificationsCountMessage(object sender, int count) : base(sender)
					{
						Count = count;
					}

				public int Count { get; }
			}
	}
