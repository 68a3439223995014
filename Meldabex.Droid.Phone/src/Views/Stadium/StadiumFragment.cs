/*
 * Stadium screen: the stadium layout bound to StadiumViewModel, with a white status bar style.
 */
using Meldabex.Core.ViewModels.Stadium;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.Stadium
{
    public class StadiumFragment : MeldabexCommonFragment<StadiumViewModel>
    {
        public StadiumFragment() : base(Resource.Layout.stadium)
        {
            StatusBarType = Enums.StatusBarType.White;
        }
    }
}
