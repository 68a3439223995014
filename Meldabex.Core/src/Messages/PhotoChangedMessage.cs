/*
 * MvvmCross message with only its sender and no photo data attached.
 */
using MvvmCross.Plugin.Messenger;
namespace Meldabex.Core.Messages
	{
		public class PhotoChangedMessage : MvxMessage
			{
				public PhotoChangedMessage(object sender) : base(sender) { }
			}
	}
