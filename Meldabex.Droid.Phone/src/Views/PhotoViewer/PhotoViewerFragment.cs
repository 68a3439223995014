/*
 * Full-screen photo viewer with a view pager of photos, fixed to portrait. Tapping a page flips a
 * static flag and posts SetupLayoutsVisibility to the main thread, which fades the top and bottom
 * bars in or out to match. OnViewCreated applies the flag once at start, so a new viewer opens
 * with the bars in the last chosen state.
 */
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using MvvmCross.Commands;
using System;
using System.Threading;
using Meldabex.Core.ViewModels.PhotoViewer;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Base.Listeners;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.PhotoViewer
{

    public class PhotoViewerFragment : MeldabexCommonFragment<PhotoViewerViewModel>
    {
        /// <summary>
        /// Static, so the shown or hidden state of the bars is shared by every viewer instance and
        /// outlives this fragment.
        /// </summary>
        private static bool TOP_AND_BOTTOM_LAYOUT_VISIBLE = true;
        private View topLayout;
        private View bottomLayout;

        public PhotoViewerFragment() : base(Resource.Layout.photoviewer)
        {
            DefaultScreenOrientation = ScreenOrientation.Portrait;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            MvxViewPager viewpager = view.FindViewById<MvxViewPager>(Resource.Id.viewpager);
            viewpager.Adapter = new MvxPagerAdapter(Context, BindingContext, ChildFragmentManager, true, Resources.GetBoolean(Resource.Boolean.isTablet))
            {
                ItemTemplateId = Resource.Layout.photoviewer_item
            };
            // A tap on any page toggles the bars. The animation work is posted to the
            // application's synchronization context so the views are touched on the main thread.
            viewpager.ItemClick = new MvxCommand(() =>
            {
                TOP_AND_BOTTOM_LAYOUT_VISIBLE = !TOP_AND_BOTTOM_LAYOUT_VISIBLE;
                Android.App.Application.SynchronizationContext.Post(_ =>
                {
                    SetupLayoutsVisibility();
                }, null);
            });
            // One page on each side of the current one stays built, so a swipe to a neighbour
            // finds it ready.
            viewpager.OffscreenPageLimit = 1;

            topLayout = view.FindViewById(Resource.Id.top_layout);
            bottomLayout = view.FindViewById(Resource.Id.bottom_layout);


            // The image details block is hidden below API level KitKat and shown from KitKat on.
            view.FindViewById(Resource.Id.image_details_layout).Visibility = Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Kitkat ? ViewStates.Gone : ViewStates.Visible;

            // Applies the stored flag now, so the bars start hidden if an earlier viewer left them
            // hidden.
            SetupLayoutsVisibility();
        }

        /// <summary>
        /// Either bar may be missing from the layout; each is animated only when it was found.
        /// </summary>
        private void SetupLayoutsVisibility()
        {
            if (topLayout != null)
            {
                if (TOP_AND_BOTTOM_LAYOUT_VISIBLE)
                {
                    FadeIn(topLayout);
                }
                else
                {
                    FadeOut(topLayout);
                }
            }

            if (bottomLayout != null)
            {
                if (TOP_AND_BOTTOM_LAYOUT_VISIBLE)
                {
                    FadeIn(bottomLayout);
                }
                else
                {
                    FadeOut(bottomLayout);
                }
            }
        }

        /// <summary>
        /// The animation is loaded now but started from a post on the view's queue.
        /// </summary>
        private void FadeIn(View view)
        {
            Animation fadeInAnim = AnimationUtils.LoadAnimation(Context, Resource.Animation.fadein);

            view.Post(() =>
            {
                // Invisible until the fade starts, then Visible from the listener, so the bar does
                // not appear at full opacity before the animation begins.
                view.Visibility = ViewStates.Invisible;
                fadeInAnim.SetAnimationListener(new AnimationListener
                {
                    OnAnimationStarted = obj => view.Visibility = ViewStates.Visible
                });
                view.StartAnimation(fadeInAnim);
            });
        }

        private void FadeOut(View view)
        {
            Animation fadeOutAnim = AnimationUtils.LoadAnimation(Context, Resource.Animation.fadeout);
            view.Post(() =>
            {
                // The bar is marked Gone as soon as the fade-out starts, not when it ends.
                fadeOutAnim.SetAnimationListener(new AnimationListener
                {
                    OnAnimationStarted = obj => view.Visibility = ViewStates.Gone
                });
                view.StartAnimation(fadeOutAnim);
            });
        }
    }
}
