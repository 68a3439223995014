/*
 * Shows the home and away team line-ups. On phones, a two-page ViewPager with tabs holds one list
 * per team. On tablets, two lists are shown together and bound directly to the view model. Every
 * list uses FlatGroupMvxAdapter to flatten TeamGroupItemVM groups into a header row followed by
 * player rows. SetContentHeight may arrive before or after the view exists; the height is applied
 * once both the value and the phone content layout are present.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Meldabex.Core;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Teams;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Teams.Items;
using Meldabex.Droid.Phone.Adapters.FlatGroupAdapter;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;

namespace Meldabex.Droid.Phone.Views.Matches.Match.Team
{
	public class MatchTeamFragment : MvxFragment<MatchTeamsPageViewModel>
	{
		ViewPager viewPager;
		TabLayout tabLayout;
		LinearLayout contentLayout;
		int parentHeight = -1;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			this.EnsureBindingContextIsSet(inflater);
			// If inflating throws, this empty View is what the fragment returns.
			View view = new View(Context);
			try
			{
				view = this.BindingInflate(Resource.Layout.fragment_match_team, null);
			}
			catch (Exception exc)
			{
				exc.BuildAllMessagesAndStackTrace();
			}

			return view;
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			// The is_tablet resource chooses between the paged phone layout and the side-by-side
			// tablet layout.
			if (!Resources.GetBoolean(Resource.Boolean.is_tablet))
			{
				tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabLayout);
				viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager);
				contentLayout = view.FindViewById<LinearLayout>(Resource.Id.content);

				if (viewPager != null)
				{
					viewPager.Adapter = new MvxSingleViewModelPagerAdapter(Context, BindingContext,
					ChildFragmentManager, 2)
					{
						TemplateSelector = (position, vm) => position == 0 ? Resource.Layout.item_team_list :
						   Resource.Layout.item_team_list_away,
						GetTitleFunc = arg => arg == 0 ? ViewModel?.HomeTeam?.Name : ViewModel?.OnTheRoadTeam?.Name,
						TuneFragment = createdFragment =>
						{
							// Runs for each page fragment as it is created, giving its list a
							// grouped adapter tied to that page's own binding context.
							var rv = createdFragment.View.FindViewById<MvxRecyclerView>(Resource.Id.this_recyclerview);
							rv.Adapter = new FlatGroupMvxAdapter((source) => (source as TeamGroupItemVM).Items, createdFragment.BindingContext,
							Resource.Layout.item_team_player, -1)
							{
								HasHeader = arg => true
							};
						}
					};
					tabLayout.SetupWithViewPager(viewPager);
				}

				// Applies a height that SetContentHeight may already have stored before the view
				// existed.
				SetupContentLayoutHeight();

				// The phone path ends here; the tablet lookups below would not find their layouts.
				return;
			}

			var layoutHome = view.FindViewById<LinearLayout>(Resource.Id.layout_home);
			var layoutAway = view.FindViewById<LinearLayout>(Resource.Id.layout_away);

			var rvHome = layoutHome.FindViewById<MvxRecyclerView>(Resource.Id.this_recyclerview);
			var rvAway = layoutAway.FindViewById<MvxRecyclerView>(Resource.Id.this_recyclerview);

			// Any failure while building the adapters is swallowed, and the header and binding
			// steps below still run.
			try
			{
				rvHome.Adapter = new FlatGroupMvxAdapter((source) => (source as TeamGroupItemVM).Items, BindingContext,
					Resource.Layout.item_team_player, -1)
				{
					HasHeader = arg => true
				};
				rvAway.Adapter = new FlatGroupMvxAdapter((source) => (source as TeamGroupItemVM).Items, BindingContext,
					Resource.Layout.item_team_player, -1)
				{
					HasHeader = arg => true
				};
			}
			catch (Exception)
			{
			}

			// Team names are copied once at view creation rather than bound.
			layoutHome.FindViewById<TextView>(Resource.Id.text_header).Text = ViewModel?.HomeTeam?.Name;
			layoutAway.FindViewById<TextView>(Resource.Id.text_header_away).Text = ViewModel?.OnTheRoadTeam?.Name;
			var dataSet = this.CreateBindingSet<MatchTeamFragment, MatchTeamsPageViewModel>();
			dataSet.Bind(rvHome).For(a => a.ItemsSource).To(v => v.HomeTeam.Items);
			dataSet.Bind(rvAway).For(a => a.ItemsSource).To(v => v.OnTheRoadTeam.Items);
			dataSet.Apply();
		}

		public void SetContentHeight(int height)
		{
			parentHeight = height;

			SetupContentLayoutHeight();
		}

		private void SetupContentLayoutHeight()
		{
			// Applies only positive heights, and only when the phone content layout exists. Post
			// defers the change until the view is attached, so the layout params can be set.
			if (parentHeight > 0 && contentLayout != null)
			{
				contentLayout.Post(() =>
				{
					var layoutParams = contentLayout.LayoutParameters;
					layoutParams.Height = parentHeight;
					contentLayout.LayoutParameters = layoutParams;
				});
			}
		}
	}
}
