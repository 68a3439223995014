/*
 * Messenger message that carries a deeplink string, which only its constructor can set because the
 * setter is private.
 */
using MvvmCross.Plugin.Messenger;
namespace Meldabex.Core.Messages
	{
		public class MenuShowPopupButtonMessage : MvxMessage
			{
				public MenuShowPopupButtonMessage(object sender, string deeplink) : base(sender)
					{
						Deeplink = deeplink;
					}

				public string Deeplink { get; private set; }
			}
	}
