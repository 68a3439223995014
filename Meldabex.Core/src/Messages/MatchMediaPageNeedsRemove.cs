/*
 * Sender-only messenger message; no data besides the publishing object travels with it.
 */
using MvvmCross.Plugin.Messenger;
namespace Meldabex.Core.Messages
	{
		public class MatchMediaPageNeedsRemove : MvxMessage
			{
				public MatchMediaPageNeedsRemove(object sender) : base(sender) { }
			}
	}
