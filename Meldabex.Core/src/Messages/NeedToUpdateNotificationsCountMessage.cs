/*
 * Payload-free MvvmCross message that subscribers recognise by its type alone.
 */
using MvvmCross.Plugin.Messenger;
namespace Meldabex.Core.Messages
	{
		public class NeedToUpdateNotificationsCountMessage : MvxMessage
			{
				public NeedToUpdateNotificationsCountMessage(object sender) : base(sender) { }
			}
	}
