/*
 * Button row for one tracking option; its click reports the button itself to a handler supplied by
 * the owner.
 */
using MvvmCross.Commands;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Matches.Match.Items.Tracking.Items
{
    public class TrackingButtonItemViewModel : BaseItemViewModel
    {
        #region Properties

        public TrackingButtonType Type { get; }

        public string Title { get; }

        public IMvxCommand ClickCommand { get; }

        #endregion

        public TrackingButtonItemViewModel(TrackingButtonType type, string title, System.Action<TrackingButtonItemViewModel> actionClick)
        {
            Type = type;
            Title = title;
            // Passing this lets one handler serve every button and branch on Type; a null handler
            // makes the click a no-op.
            ClickCommand = new MvxCommand(() => actionClick?.Invoke(this));
        }
    }
}
