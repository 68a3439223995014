/*
 * Office screen: it inflates fragment_office for OfficeViewModel with a white status bar and adds
 * no view code of its own.
 */
using Meldabex.Core.ViewModels.Office;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.Office
{
    public class OfficeFragment : MeldabexCommonFragment<OfficeViewModel>
    {
        public OfficeFragment() : base(Resource.Layout.fragment_office)
        {
            StatusBarType = Enums.StatusBarType.White;
        }
    }
}
