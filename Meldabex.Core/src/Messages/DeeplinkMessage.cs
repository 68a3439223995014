/*
 * MvvmCross message holding just its sender, with no deeplink data attached.
 */
using MvvmCross.Plugin.Messenger;
namespace Meldabex.Core.Messages
	{
		public class DeeplinkMessage : MvxMessage
			{
				public DeeplinkMessage(object sender) : base(sender) { }
			}
	}
