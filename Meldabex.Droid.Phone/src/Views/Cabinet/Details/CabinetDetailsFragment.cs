/*
 * Shows cabinet details by binding the Cabinet_CabinetDetails layout to CabinetDetailsViewModel;
 * there is no fallback, so an inflation error propagates.
 */
using Android.OS;
using Android.Views;
using Meldabex.Core.ViewModels.Cabinet.CabinetDetails;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Meldabex.Droid.Phone.Views.Cabinet.Details
{
    public class CabinetDetailsFragment : MvvmCross.Platforms.Android.Views.Fragments.MvxFragment<CabinetDetailsViewModel>
	{
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The binding context must be set before BindingInflate, which uses it to bind the
			// layout to the view model.
			this.EnsureBindingContextIsSet(inflater);
			return this.BindingInflate(Resource.Layout.Cabinet_CabinetDetails, null);
		}
	}
}
