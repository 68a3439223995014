/*
 * Payload-free MvvmCross message; subscribers react to its type and sender only.
 */
using MvvmCross.Plugin.Messenger;
namespace Meldabex.Core.Messages
	{
		public class CategoryClickMessage : MvxMessage
			{
				public CategoryClickMessage(object sender) : base(sender) { }
			}
	}
