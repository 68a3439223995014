/*
 * Shows the activities screen. It binds the Cabinet_Activities layout to ActivitiesViewModel, and
 * once the view exists it gives the recycler a paging adapter with shop_profile_header and footer
 * layouts.
 */
using Android.OS;
using Android.Views;
using Meldabex.Core.ViewModels.Cabinet.Activities;
using Meldabex.Droid.Phone.Adapters;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Meldabex.Droid.Phone.Views.Cabinet.Activities
{
	public class ActivitiesFragment : MvvmCross.Platforms.Android.Views.Fragments.MvxFragment<ActivitiesViewModel>
	{
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			this.EnsureBindingContextIsSet(inflater);
			// If binding inflation throws, the exception is passed to
			// BuildAllMessagesAndStackTrace and a blank View built from Context is returned, so
			// the fragment still has a view.
			try { return this.BindingInflate(Resource.Layout.Cabinet_Activities, null); }
			catch (System.Exception ex)
			{
				System.SystemExtentionsMethods.BuildAllMessagesAndStackTrace(ex);
			}
			return new View(Context);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			var recycler = view.FindViewById<MvvmCross.DroidX.RecyclerView.MvxRecyclerView>(Resource.Id.recycler);
			recycler.Adapter = new PagingMvxRecyclerAdapter(BindingContext, ViewModel, Resource.Layout.shop_profile_header, Resource.Layout.footer, false)
			{
				ShowHeaderWhenEmpty = true
			};
		}
	}
}
