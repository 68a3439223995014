/*
 * Published by the countdown row's full-screen command, with that row as sender.
 */
using MvvmCross.Plugin.Messenger;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Info.Messages {
    public class FullScreenClockMessage : MvxMessage {
        public FullScreenClockMessage(object sender) : base(sender) {
        }
    }
}
