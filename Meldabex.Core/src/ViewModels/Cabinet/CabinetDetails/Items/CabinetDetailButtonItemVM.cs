/*
 * Defines a list row with a bindable Title and the command to run when it is tapped; ClickCommand
 * raises no change notification.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;

#nullable enable

namespace Meldabex.Core.ViewModels.Cabinet.CabinetDetails.Items
{
    public class CabinetDetailButtonItemVM: MvxViewModel
    {
        public IMvxCommand? ClickCommand { get; set; }

        private string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }
    }
}
