/*
 * Shows the profile screen: binds Cabinet_Profile to ProfileViewModel, then gives its recycler a
 * paging adapter with shop_profile_header as the header and footer as the footer.
 */
using Android.OS;
using Android.Views;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Core.ViewModels.Cabinet.Profile;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Meldabex.Droid.Phone.Views.Cabinet.Profile
{
	public class ProfileFragment : MvvmCross.Platforms.Android.Views.Fragments.MvxFragment<ProfileViewModel>
	{
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			this.EnsureBindingContextIsSet(inflater);
			return this.BindingInflate(Resource.Layout.Cabinet_Profile, null);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			var recycler = view.FindViewById<MvvmCross.DroidX.RecyclerView.MvxRecyclerView>(Resource.Id.recycler);
			// ShowHeaderWhenEmpty keeps the profile header visible even while the list has no
			// items.
			recycler.Adapter = new PagingMvxRecyclerAdapter(BindingContext, ViewModel, Resource.Layout.shop_profile_header, Resource.Layout.footer, false)
			{
				ShowHeaderWhenEmpty = true
			};
		}
	}
}
