/*
 * Shows one notification's details with an action sheet (open link, copy link, cancel) over an
 * overlay. The "more" button calls ShowPicker, which fades in two views. HidePicker animates them
 * out and marks each Gone once its animation ends. bottomSheetVisible records whether the sheet is
 * open, so BackPressed can close it instead of leaving the screen. Each link button runs its view
 * model command and then closes the sheet.
 */
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Meldabex.Core.ViewModels.Notifications.Details;
using Meldabex.Droid.Phone.Base.Listeners;
using Meldabex.Droid.Phone.Presenter;
using Meldabex.Droid.Phone.Views._base;
using S = Meldabex.Droid.Phone.Resource.Id;

namespace Meldabex.Droid.Phone.Views.Notifications.Details
{
    public class NotificationDetailsFragment : MeldabexCommonFragment<NotificationDetailsViewModel>, IBackHandler
    {
        /// <summary>
        /// Set when ShowPicker starts and cleared by HidePicker. BackPressed reads it to decide
        /// whether to consume the back press.
        /// </summary>
        private bool bottomSheetVisible;

        private View viewOverlay;
        private View viewOverlayTopSpace;

        public NotificationDetailsFragment() : base(Resource.Layout.fragment_notifications_details)
        {
            StatusBarType = Enums.StatusBarType.White;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            viewOverlay = view.FindViewById(S.fragment_onMatch_overlay);
            viewOverlayTopSpace = view.FindViewById(S.fragment_onMatch_overlayTopSpace);
            // Tapping the overlay's top space closes the sheet, the same as Cancel.
            viewOverlayTopSpace.Click += (sender, e) => HidePicker();
            view.FindViewById<ImageButton>(S.fragment_news_details_more).Click += (sender, e) => ShowPicker();
            view.FindViewById<Button>(S.layout_actionSheetPicker_cancel).Click += (sender, e) => HidePicker();
            view.FindViewById<Button>(S.layout_actionSheetPicker_showLink).Click += (sender, e) =>
            {
                ViewModel?.OpenLinkCommand?.Execute();
                HidePicker();
            };
            view.FindViewById<Button>(S.layout_actionSheetPicker_copyLink).Click += (sender, e) =>
            {
                ViewModel?.CopyLinkCommand?.Execute();
                HidePicker();
            };
        }

        private void ShowPicker()
        {
            bottomSheetVisible = true;

            // The flag is set before this check. The method returns without animating if either
            // view is missing or both are already visible.
            if (viewOverlay == null || viewOverlayTopSpace == null || (viewOverlay.Visibility == ViewStates.Visible && viewOverlayTopSpace.Visibility == ViewStates.Visible))
                return;

            // Posts the animation setup to the application's main synchronization context, so it
            // runs on the UI thread after the current click handling finishes.
            Android.App.Application.SynchronizationContext.Post(_ =>
            {
                // Both views start Invisible and each becomes Visible in its animation's start
                // callback, so neither is shown before its fade-in begins.
                viewOverlay.Visibility = ViewStates.Invisible;
                viewOverlayTopSpace.Visibility = ViewStates.Invisible;

                Animation animOverlayTopSpace = AnimationUtils.LoadAnimation(Context, Resource.Animation.alpha_in);
                animOverlayTopSpace.SetAnimationListener(new AnimationListener()
                {
                    OnAnimationStarted = obj =>
                    {
                        viewOverlayTopSpace.Visibility = ViewStates.Visible;
                    }
                });

                Animation animOverlay = AnimationUtils.LoadAnimation(Context, Resource.Animation.alpha_in_bottom);
                animOverlay.SetAnimationListener(new AnimationListener()
                {
                    OnAnimationStarted = obj =>
                    {
                        viewOverlay.Visibility = ViewStates.Visible;
                    }
                });

                viewOverlayTopSpace.StartAnimation(animOverlayTopSpace);
                viewOverlay.StartAnimation(animOverlay);
            }, null);
        }

        private void HidePicker()
        {
            Animation animOverlay = AnimationUtils.LoadAnimation(Context, Resource.Animation.alpha_out);
            animOverlay.SetAnimationListener(new AnimationListener()
            {
                OnAnimationEnded = obj =>
                {
                    // Gone is set only after the fade-out ends, so the view stays drawn while it
                    // fades.
                    viewOverlay.Visibility = ViewStates.Gone;
                }
            });

            Animation animOverlayTopSpace = AnimationUtils.LoadAnimation(Context, Resource.Animation.alpha_out_top);
            animOverlayTopSpace.SetAnimationListener(new AnimationListener()
            {
                OnAnimationEnded = obj =>
                {
                    viewOverlayTopSpace.Visibility = ViewStates.Gone;
                }
            });

            viewOverlayTopSpace.StartAnimation(animOverlayTopSpace);
            viewOverlay.StartAnimation(animOverlay);

            // The flag is cleared right away, not when the animations end. A second back press
            // during the fade-out is therefore not consumed here.
            bottomSheetVisible = false;
        }

        public bool BackPressed()
        {
            // Returning true tells the back handling that the press was used to close the sheet.
            if (bottomSheetVisible)
            {
                HidePicker();
                return true;
            }

            return false;
        }
    }
}
