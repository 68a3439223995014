/*
 * Sender-only MvvmCross message; receiving this type is the whole notification.
 */
using MvvmCross.Plugin.Messenger;
namespace Meldabex.Core.Messages
	{
		public class ClearCacheMessage : MvxMessage
			{
				public ClearCacheMessage(object sender) : base(sender) { }
			}
	}
