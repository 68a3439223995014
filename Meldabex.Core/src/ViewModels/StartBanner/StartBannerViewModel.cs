/*
 * Presents a splash-position banner modally. Closing it dismisses this view model and then
 * announces the close through the messenger.
 */
using System.Windows.Input;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Meldabex.Core.Messages;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.ViewModels.Frames;

namespace Meldabex.Core.ViewModels.StartBanner
{
    public class StartBannerViewModel : BasePageViewModel
    {
        private ICommand _closeCommand;
        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new MvxCommand(OnCloseExecute));

        public AFBannerFrame Banner { get; private set; }

        public StartBannerViewModel()
        {
            // Set in the constructor because InitFromBundle reads nothing from its parameters.
            VmNavigationType = NavigationType.PresentModal;
            Banner = new AFBannerFrame
            {
                Position = AFBannerPosition.Splash
            };
        }

        private void OnCloseExecute()
        {
            Close(this);
            // Published after Close, with this view model as the sender.
            Messenger.Publish(new CheckOnTheMatchMessage(this));
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {

        }

        public override void Start()
        {
            base.Start();
        }
    }
}
