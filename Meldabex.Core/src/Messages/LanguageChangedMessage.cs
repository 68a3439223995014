/*
 * Payload-free messenger message; subscribers act on its arrival, identified by its type.
 */
using MvvmCross.Plugin.Messenger;
namespace Meldabex.Core.Messages
	{
		public class LanguageChangedMessage : MvxMessage
			{
				public LanguageChangedMessage(object sender) : base(sender) { }
			}
	}
