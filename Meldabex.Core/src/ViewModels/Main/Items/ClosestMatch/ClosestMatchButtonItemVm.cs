/*
 * Wraps one MatchButton so a list can bind to its name and type. The wrapped model is kept for tap
 * handling.
 */
using Meldabex.API.Models;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Main.Items.ClosestMatch
{
    public class ClosestMatchButtonItemVm : BaseItemViewModel
    {
        public ClosestMatchButtonItemVm(MatchButton model)
        {
            Model = model;
        }

        public MatchButton Model { get; }

        public string Name => Model.Name;

        public MatchButtonType ButtonType => Model.ButtonType;
    }
}
