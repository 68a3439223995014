/*
 * Base view model contract: a saved bundle, a navigation type, a loading flag and a title, plus
 * Pause and Unbind hooks, on top of MvvmCross property change notification.
 */
using MvvmCross.ViewModels;
using Meldabex.Core.Models;

namespace Meldabex.Core.ViewModels
{
    public interface IBaseViewModel : IMvxViewModel, IMvxNotifyPropertyChanged
    {
        MvxBundle SaveBundle { get; }

        NavigationType VmNavigationType { get; set; }

        bool Loading { get; set; }

        void Pause();

        string ViewModelTitle { get; set; }

        void Unbind();
    }
}
