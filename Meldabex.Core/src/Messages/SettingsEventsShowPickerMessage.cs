/*
 * Sender-only messenger message with no picker data attached.
 */
using MvvmCross.Plugin.Messenger;
namespace Meldabex.Core.Messages
	{
		public class SettingsEventsShowPickerMessage : MvxMessage
			{
				public SettingsEventsShowPickerMessage(object sender) : base(sender) { }
			}
	}
