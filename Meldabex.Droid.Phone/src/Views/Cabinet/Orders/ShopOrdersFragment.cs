/*
 * Shows the shop orders list by binding Cabinet_Orders to ShopOrdersViewModel. If inflation
 * throws, the exception is passed to BuildAllMessagesAndStackTrace and an empty View is returned,
 * so the fragment still gets a view.
 */
using Android.OS;
using Android.Views;
using Meldabex.Core.ViewModels.Cabinet.Orders;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Meldabex.Droid.Phone.Views.Cabinet.Orders
{
	public class ShopOrdersFragment : MvvmCross.Platforms.Android.Views.Fragments.MvxFragment<ShopOrdersViewModel>
	{
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			this.EnsureBindingContextIsSet(inflater);
			try { return this.BindingInflate(Resource.Layout.Cabinet_Orders, null); }
			catch (System.Exception ex)
			{
				System.SystemExtentionsMethods.BuildAllMessagesAndStackTrace(ex);
			}
			return new View(Context);
		}
	}
}
