/*
 * View models that report whether they hold content or an advertisement.
 */
using MvvmCross.ViewModels;
using Meldabex.Core.Models;

namespace Meldabex.Core.ViewModels
{
    public interface IAdFoxViewModel : IMvxViewModel
    {
        AFItemType ItemType { get; }
    }
}
