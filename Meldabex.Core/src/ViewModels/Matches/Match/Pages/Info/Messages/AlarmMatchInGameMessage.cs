/*
 * Published by the countdown row at kick-off; the info page reloads on it.
 */
using MvvmCross.Plugin.Messenger;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Info.Messages {
    public class AlarmMatchInGameMessage : MvxMessage {
        public AlarmMatchInGameMessage(object sender) : base(sender) {
        }
    }
}
