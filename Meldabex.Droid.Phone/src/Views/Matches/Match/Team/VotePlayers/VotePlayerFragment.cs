/*
 * Screen for rating players in a match, where a rating is chosen on a NumberPicker inside a
 * sliding overlay. The view model's PickerVisible flag drives the overlay: setting it true shows
 * the picker, both through the property-changed subscription and when the view is created with the
 * flag already set. HidePicker clears the flag, and the Done button first writes the chosen rating
 * back to the selected item. The picker's values are a copy of the view model's ratings taken each
 * time the overlay opens, and the Done handler indexes that copy with the picker value. Back
 * presses and view teardown also close the picker so the flag does not stay true after the overlay
 * is gone.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.CoordinatorLayout.Widget;
using MvvmCross.Commands;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Teams.VotePlayers;
using Meldabex.Droid.Phone.Base.Listeners;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Presenter;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.Matches.Match.Team.VotePlayers
{
    public class VotePlayerFragment : MeldabexCommonFragment<VotePlayerViewModel>, IBackHandler
    {
        View viewOverlay;
        View viewOverlayTopSpace;
        Button viewOverlayDoneButton;
        NumberPicker picker;
        /// <summary>
        /// Copy of the ratings taken when the picker last opened; the picker index refers to this
        /// array.
        /// </summary>
        string[] pickerValues;

        public VotePlayerFragment() : base(Resource.Layout.TeamVotePlayers_Fragment)
        {
            StatusBarType = StatusBarType.White;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            viewOverlay = view.FindViewById(Resource.Id.viewOverlay);

            viewOverlayTopSpace = view.FindViewById(Resource.Id.viewOverlayTopSpace);
            // Tapping the dimmed area above the picker closes it without saving.
            viewOverlayTopSpace.Click += (s, e) => HidePicker();

            viewOverlayDoneButton = view.FindViewById<Button>(Resource.Id.viewOverlayDoneButton);
            viewOverlayDoneButton.Click += (s, e) =>
            {
                ApplyPickerData();
                HidePicker();
            };

            picker = view.FindViewById<NumberPicker>(Resource.Id.picker);

            // Handles the flag already being true before the subscription below exists.
            if (ViewModel.PickerVisible)
                ShowPicker();

            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        private void ApplyPickerData()
        {
            if (ViewModel?.SelectedItem == null)
                return;

            // Writes only when the picker index is inside the copied values, leaving the rating
            // unchanged otherwise.
            if (pickerValues.Count() > picker.Value)
                ViewModel.SelectedItem.RatingString = pickerValues[picker.Value];
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change to true is handled; HidePicker sets the flag to false, so that change
            // does not call back here.
            if (e.PropertyName == nameof(ViewModel.PickerVisible) && ViewModel.PickerVisible)
                ShowPicker();
        }

        private void ShowPicker()
        {
            if (viewOverlay == null || viewOverlayTopSpace == null)
                return;

            // Already open, so the animations are not restarted.
            if (viewOverlay.Visibility == ViewStates.Visible
                && viewOverlayTopSpace.Visibility == ViewStates.Visible)
                return;

            var ratings = ViewModel.Ratings;
            // With no ratings the overlay is not shown, although the flag stays true.
            if (ratings == null || !ratings.Any())
                return;

            // Posted to the application's main context so the view changes run on the UI thread
            // even when the property change came from elsewhere.
            Android.App.Application.SynchronizationContext.Post(_ =>
            {
                // Both views start invisible and each becomes visible only when its animation
                // starts, so they do not appear before they animate in.
                viewOverlay.Visibility = ViewStates.Invisible;
                viewOverlayTopSpace.Visibility = ViewStates.Invisible;
                
                var topFadeInAnimation = AnimationUtils.LoadAnimation(Context, Resource.Animation.fade_in_fast);
                topFadeInAnimation.SetAnimationListener(new AnimationListener
                {
                    OnAnimationStarted = _ => viewOverlayTopSpace.Visibility = ViewStates.Visible
                });
                
                var bottomFadeInAnimation = AnimationUtils.LoadAnimation(Context, Resource.Animation.slide_in_bottom);
                bottomFadeInAnimation.SetAnimationListener(new AnimationListener
                {
                    OnAnimationStarted = _ => viewOverlay.Visibility = ViewStates.Visible
                });

                // Ratings are copied again here so the picker matches the list current at the
                // moment it opens.
                pickerValues = ViewModel.Ratings.ToArray();
                SetupPicker();
                
                viewOverlayTopSpace.StartAnimation(topFadeInAnimation);
                viewOverlay.StartAnimation(bottomFadeInAnimation);
            }, null);
        }

        void SetupPicker()
        {
            picker.MinValue = 0;
            // The range is 0 to count minus one, so each index maps to one entry of pickerValues.
            picker.MaxValue = pickerValues.Count() - 1;
            picker.SetDisplayedValues(pickerValues);

            var rating = ViewModel.SelectedItem?.RatingString;
            var indexToShow = 0;
            // A current rating of "6" in ["5","6","7"] gives index 1; a rating not in the list
            // gives -1, which the next check turns into 0.
            if (!rating.IsNullOrEmpty())
                indexToShow = Array.IndexOf(pickerValues, rating);

            picker.Value = indexToShow >= 0 && indexToShow < pickerValues.Count() ? indexToShow : 0;
        }

        void HidePicker()
        {
            var bottomFadeOutAnimation = AnimationUtils.LoadAnimation(Context, Resource.Animation.slide_out_bottom);
            bottomFadeOutAnimation.SetAnimationListener(new AnimationListener
            {
                OnAnimationEnded = _ => viewOverlay.Visibility = ViewStates.Gone
            });
            
            // Cleared at once, before the animations end, so BackPressed reports the picker closed
            // right away.
            ViewModel.PickerVisible = false;
            
            var topFadeOutAnimation = AnimationUtils.LoadAnimation(Context, Resource.Animation.fade_out_fast);
            topFadeOutAnimation.SetAnimationListener(new AnimationListener
            {
                OnAnimationEnded = _ => viewOverlayTopSpace.Visibility = ViewStates.Gone
            });
            
            viewOverlayTopSpace.StartAnimation(topFadeOutAnimation);
            viewOverlay.StartAnimation(bottomFadeOutAnimation);
        }

        public override void OnDestroyView()
        {
            if (ViewModel != null)
            {
                // Reset and unsubscribed so a later change on the view model does not try to show
                // the overlay on a destroyed view.
                ViewModel.PickerVisible = false;
                ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }
            
            base.OnDestroyView();
        }

        /// <summary>
        /// Consumes the back press only to close an open picker; otherwise returns false so the
        /// press is handled elsewhere.
        /// </summary>
        public bool BackPressed()
        {
            if (ViewModel == null)
                return false;

            if (ViewModel.PickerVisible)
            {
                HidePicker();
                
                return true;
            }

            return false;
        }
    }
}
