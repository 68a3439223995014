/*
 * MvvmCross messenger message that carries nothing but the sender passed to its constructor.
 */
using MvvmCross.Plugin.Messenger;
namespace Meldabex.Core.Messages
	{
		public class CheckOnTheMatchMessage : MvxMessage
			{
				public CheckOnTheMatchMessage(object sender) : base(sender) { }
			}
	}
