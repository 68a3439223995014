/*
 * MvvmCross message with only a sender; its type alone carries the meaning.
 */
using MvvmCross.Plugin.Messenger;

namespace Meldabex.Core.Messages
	{
		public class MatchCenterAvailabilityChanged : MvxMessage
			{
				public MatchCenterAvailabilityChanged(object sender) : base(sender) { }
			}
	}
