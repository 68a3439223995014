/*
 * BaseViewModel subtype for item view models that adds no members.
 */
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels._base
{
    public class BaseItemViewModel : BaseViewModel
    {
        public BaseItemViewModel() : base()
        {

        }
    }
}
