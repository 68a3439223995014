/*
 * Tab view models report whether they are selected and their tab string.
 */
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels._base
{
    public interface ITabViewModel : IMvxViewModel
    {
        bool IsSelected { get; }
        string Tab { get; }
    }
}
