/*
 * MvvmCross messenger message with no payload beyond its sender; its type alone is the signal.
 */
using MvvmCross.Plugin.Messenger;
namespace Meldabex.Core.Messages
	{
		public class ActivationNeededMessage : MvxMessage
			{
				public ActivationNeededMessage(object sender) : base(sender) { }
			}
	}
