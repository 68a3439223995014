/*
 * Totalizator screen with two pages (how-to and bets) and a score picker overlay. Two
 * NumberPickers share one list of goal strings. The view model's GoalsPickerVisible flag opens the
 * overlay, either at view creation or through PropertyChanged. Done writes the chosen strings into
 * SelectedItem's scores and closes the overlay. Tapping the space above the overlay, or pressing
 * back, closes it without saving. Closing always clears the flag. The PropertyChanged subscription
 * made in OnViewCreated is removed in OnDestroyView.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using Microsoft.AppCenter.Crashes;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Totalizator;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;
using Meldabex.Droid.Phone.Base.Listeners;
using Meldabex.Droid.Phone.Presenter;

namespace Meldabex.Droid.Phone.Views.Matches.Match.Totalizator
{
	public class MatchTotalizatorFragment : MvxFragment<MatchTotalizatorPageViewModel>, IBackHandler
	{
		const string VIEWPAGER_PAGE_KEY = "TOTALIZER_SELECTED_PAGE";
		ViewPager viewpager;

		View viewOverlay;
		View viewOverlayTopSpace;
		Button viewOverlayDoneButton;
		NumberPicker homePicker;
		NumberPicker onTheRoadPicker;

		string[] goals;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			this.EnsureBindingContextIsSet(inflater);
			return this.BindingInflate(Resource.Layout.fragment_match_totalizator, null);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			viewOverlay = view.FindViewById(Resource.Id.layoutOverlay);
			viewOverlayTopSpace = view.FindViewById(Resource.Id.topSpaceOverlay);
			// Tapping the dimmed space closes the picker without applying the selection.
			viewOverlayTopSpace.Click += delegate { HidePicker(); };

			viewOverlayDoneButton = view.FindViewById<Button>(Resource.Id.doneButton);
			viewOverlayDoneButton.Click += delegate { ApplyPickerData(); HidePicker(); };

			homePicker = view.FindViewById<NumberPicker>(Resource.Id.picker_home);
			onTheRoadPicker = view.FindViewById<NumberPicker>(Resource.Id.picker_onTheRoad);

			var tabLayout = view.FindViewById<TabLayout>(Resource.Id.layout_tabs);
			viewpager = view.FindViewById<ViewPager>(Resource.Id.viewpager);
			viewpager.Adapter = new MvxSingleViewModelPagerAdapter(Context, BindingContext, ChildFragmentManager, 2)
			{
				TemplateSelector = (position, vm) => position == 0 ? Resource.Layout.item_overUnder_page : Resource.Layout.item_scorer_page,
				GetTitleFunc = arg => arg == 0 ? MatchesResources.Totalizator_HowTo : MatchesResources.Totalizator_MakeBets
			};

			tabLayout.SetupWithViewPager(viewpager);

			if (ViewModel != null)
			{
				// A picker that was already requested reopens when the view is recreated.
				if (ViewModel.GoalsPickerVisible)
					ShowPicker();

				ViewModel.PropertyChanged += ViewModel_PropertyChanged;
			}

		}

		void ApplyPickerData()
		{
			if (ViewModel?.SelectedItem != null)
			{
				// Picker values index the goals array captured in ShowPicker. With goals
				// {"0","1","2"} and the home picker at 2, HomeTeamScore becomes "2"; out-of-range
				// values leave the score unchanged.
				if (goals.Count() > homePicker.Value)
					ViewModel.SelectedItem.HomeTeamScore = goals[homePicker.Value];
				if (goals.Count() > onTheRoadPicker.Value)
					ViewModel.SelectedItem.OnTheRoadTeamScore = goals[onTheRoadPicker.Value];
			}
		}

		void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only a change to true opens the picker, so HidePicker resetting the flag does not
			// loop back here.
			if (e.PropertyName == nameof(ViewModel.GoalsPickerVisible) && ViewModel.GoalsPickerVisible)
				ShowPicker();
		}

		void ShowPicker()
		{
			// Skips the call when both overlay parts are already visible, so the entry animation
			// is not restarted.
			if (viewOverlay == null || viewOverlayTopSpace == null || (viewOverlay.Visibility == ViewStates.Visible && viewOverlayTopSpace.Visibility == ViewStates.Visible))
				return;

			// Queues the UI work on the application's main synchronization context, whichever
			// thread called ShowPicker.
			Android.App.Application.SynchronizationContext.Post(_ =>
		   {
			   // Invisible keeps both views hidden until their animations start; each listener
			   // then switches its view to Visible.
			   viewOverlay.Visibility = ViewStates.Invisible;
			   viewOverlayTopSpace.Visibility = ViewStates.Invisible;
			   var overTopSpace = Android.Views.Animations.AnimationUtils.LoadAnimation(Context, Resource.Animation.cofe_animation_fast);
			   overTopSpace.SetAnimationListener(new AnimationListener
			   {
				   OnAnimationStarted = obj => { viewOverlayTopSpace.Visibility = ViewStates.Visible; }
			   });
			   var over = Android.Views.Animations.AnimationUtils.LoadAnimation(Context, Resource.Animation.slide_top_enter);
			   over.SetAnimationListener(new AnimationListener
			   {
				   OnAnimationStarted = obj => { viewOverlay.Visibility = ViewStates.Visible; }
			   });

			   // Snapshot of the goal options shared by both pickers and by ApplyPickerData.
			   goals = ViewModel.Goals.ToArray();
			   SetupPicker(true);
			   SetupPicker(false);

			   viewOverlayTopSpace.StartAnimation(overTopSpace);
			   viewOverlay.StartAnimation(over);
		   }, null);
		}

		private void SetupPicker(bool homeTeam)
		{
			var picker = homeTeam ? homePicker : onTheRoadPicker;
			picker.MinValue = 0;
			// Indices run 0 to count-1, and the displayed strings replace the numbers.
			picker.MaxValue = goals.Count() - 1;
			picker.SetDisplayedValues(goals);

			var stringValue = homeTeam ? ViewModel.SelectedItem?.HomeTeamScore : ViewModel.SelectedItem?.OnTheRoadTeamScore;
			var scoreIndex = 0;
			if (!stringValue.IsNullOrEmpty())
			{
				// A score that is not among the options gives -1. For example, "5" with options
				// {"0","1","2"} falls back to index 0 below.
				scoreIndex = Array.IndexOf(goals, stringValue);
			}

			picker.Value = scoreIndex >= 0 && scoreIndex < goals.Count() ? scoreIndex : 0;
		}

		void HidePicker()
		{
			var over = Android.Views.Animations.AnimationUtils.LoadAnimation(Context, Resource.Animation.slide_top_exit);
			over.SetAnimationListener(new AnimationListener
			{
				OnAnimationEnded = obj => { viewOverlay.Visibility = ViewStates.Gone; }
			});

			// Clearing the flag lets a later change to true reopen the picker.
			ViewModel.GoalsPickerVisible = false;

			var overTopSpace = Android.Views.Animations.AnimationUtils.LoadAnimation(Context, Resource.Animation.cofe_animation);
			overTopSpace.SetAnimationListener(new AnimationListener
			{
				OnAnimationEnded = obj => { viewOverlayTopSpace.Visibility = ViewStates.Gone; }
			});

			viewOverlayTopSpace.StartAnimation(overTopSpace);
			viewOverlay.StartAnimation(over);
		}

		public override void OnDestroyView()
		{
			try
			{
				// Clears the flag so a new view does not reopen the picker, and drops the handler
				// that still refers to this view's controls. Errors go to App Center, and the base
				// call always runs.
				if (ViewModel != null)
				{
					ViewModel.GoalsPickerVisible = false;
					ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
				}
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
			}
			finally
			{
				base.OnDestroyView();
			}
		}

		public bool BackPressed()
		{
			// Back is consumed only while the picker is open, and it closes the picker without
			// saving.
			if (ViewModel != null)
			{
				if (ViewModel.GoalsPickerVisible)
				{
					HidePicker();
					return true;
				}
			}
			return false;
		}
	}
}
