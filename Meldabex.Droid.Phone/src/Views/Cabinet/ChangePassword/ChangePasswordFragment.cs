/*
 * Shows the change-password screen: the shared base fragment inflates Cabinet_ChangePassword for
 * ChangePasswordViewModel, and the constructor asks for the white status bar style.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Meldabex.Core.ViewModels.Cabinet.ChangePassword;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.Cabinet.ChangePassword
{
	public class ChangePasswordFragment : MeldabexCommonFragment<ChangePasswordViewModel>
    {
		public ChangePasswordFragment() : base(Resource.Layout.Cabinet_ChangePassword)
		{
			StatusBarType = StatusBarType.White;
		}
    }
}
