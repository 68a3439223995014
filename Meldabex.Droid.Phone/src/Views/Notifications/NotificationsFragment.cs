/*
 * Notifications screen with two tabs, Active and Archive, each holding a paging list inside a view
 * pager, plus one action sheet for a selected notification. When the pager creates a page,
 * TuneFragment wires that page's recycler to the matching child model. It also adds a scroll
 * handler that runs StartDisplayingCommand on each fully visible item. The custom adapter at the
 * end runs StopDisplayingCommand when a row leaves the window. A
 * NotificationsShowActionSheetMessage puts the tapped notification into _selectedNotification and
 * opens the sheet; the link buttons pass it to the view model, and HidePicker clears it. The
 * messenger subscription lives from OnViewCreated to OnDestroyView.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Extensions;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Plugin.Messenger;
using System;
using System.Linq;
using Meldabex.API.Models;
using Meldabex.Core.Messages;
using Meldabex.Core.Resources.Notifications;
using Meldabex.Core.ViewModels.Notifications;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;
using Meldabex.Droid.Phone.Base.Listeners;
using Meldabex.Droid.Phone.Presenter;
using Meldabex.Droid.Phone.Views._base;
using S = Meldabex.Droid.Phone.Resource.Id;

namespace Meldabex.Droid.Phone.Views.Notifications
{
    public class NotificationsFragment : MeldabexCommonFragment<NotificationsViewModel>, IBackHandler
    {
        /// <summary>
        /// The notification the open sheet acts on. It is set by OnShowPicker and reset to null by
        /// HidePicker and OnDestroyView.
        /// </summary>
        private Notification _selectedNotification;
        private bool bottomSheetVisible;

        private View viewOverlay;
        private View viewOverlayTopSpace;

        /// <summary>
        /// Holding this token keeps the messenger subscription alive; disposing it unsubscribes.
        /// </summary>
        private MvxSubscriptionToken showPickerToken;

        public NotificationsFragment() : base(Resource.Layout.fragment_notifications)
        {
            StatusBarType = Enums.StatusBarType.White;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            TabLayout tabLayout = view.FindViewById<TabLayout>(S.notifications_tabLayout);
            ViewPager pager = view.FindViewById<ViewPager>(S.home_onMatch_pager);
            // Two pages. Position 0 uses the active list layout and title, and any other position
            // uses the archive ones.
            pager.Adapter = new MvxSingleViewModelPagerAdapter(Context, BindingContext, ChildFragmentManager, 2)
            {
                TemplateSelector = (position, vm) => position == 0 ? Resource.Layout.fragment_notifications_list : Resource.Layout.fragment_notifications_list_archive,
                TuneFragment = (createdFragment) =>
                {
                    var recycler = createdFragment.View.FindViewById<MvxRecyclerView>(S.fragment_recycler);
                    var layoutManager = new LinearLayoutManager(createdFragment.Context, LinearLayoutManager.Vertical, false);
                    recycler.SetLayoutManager(layoutManager);
                    // The page's layout id picks the data. fragment_notifications_list gets
                    // ActiveModel, and any other layout gets ArchiveModel.
                    recycler.Adapter = new NotificationsPagingMvxRecyclerAdapter(createdFragment.BindingContext, (createdFragment as Base.Controls.MvxViewPagerFragment).LayoutId == Resource.Layout.fragment_notifications_list ? ViewModel.ActiveModel : ViewModel.ArchiveModel);
                    // View.ScrollChange needs API 23 (M). Older devices use a RecyclerView scroll
                    // listener that calls OnScrollChange, and newer ones inline the same steps.
                    if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.M)
                    {
                        recycler.AddOnScrollListener(new OnScrollListener
                        {
                            ScrollChange = () => OnScrollChange(recycler, layoutManager)
                        });
                    }
                    else
                    {
                        recycler.ScrollChange += (sender, e) =>
                        {
                            var source = recycler?.Adapter?.ItemsSource;
                            if (source == null)
                                return;

                            // Each position is -1 when no row is fully visible, and the range
                            // check below then skips the pass.
                            int index1 = layoutManager.FindFirstCompletelyVisibleItemPosition();
                            int index2 = layoutManager.FindLastCompletelyVisibleItemPosition();
                            if (index1 >= 0 && index2 >= 0)
                            {
                                // Counting and indexing happen under one lock on the source
                                // object, so other code that locks the same object cannot
                                // interleave with them.
                                lock (source)
                                {
                                    var itemsCount = source.Count();

                                    if (itemsCount > 0)
                                    {
                                        // Rows past the item count, such as a footer, stop the
                                        // loop. For example, visible positions 3..7 with 6 items
                                        // run the command for 3, 4 and 5, then break at 6.
                                        for (int i = index1; i <= index2; i++)
                                        {
                                            if (i >= itemsCount)
                                                break;

                                            (source.ElementAt(i) as NotificationItemViewModel)?.StartDisplayingCommand?.Execute();
                                        }
                                    }
                                }
                            }
                        };
                    }
                },
                GetTitleFunc = arg => arg == 0
                    ? NotificationsResources.Active
                    : NotificationsResources.Archive
            };
            // Changing tabs closes an open sheet, so it can never act on a notification from the
            // page that has left the screen.
            pager.AddOnPageChangeListener(new OnPageChangeListener(_ =>
            {
                if (bottomSheetVisible)
                    HidePicker();
            }));
            tabLayout.SetupWithViewPager(pager);

            viewOverlay = view.FindViewById(S.fragment_onMatch_overlay);
            viewOverlayTopSpace = view.FindViewById(S.fragment_onMatch_overlayTopSpace);
            viewOverlayTopSpace.Click += (sender, e) => HidePicker();
            view.FindViewById<Button>(S.layout_actionSheetPicker_cancel).Click += (sender, e) => HidePicker();
            view.FindViewById<Button>(S.layout_actionSheetPicker_showLink).Click += (sender, e) =>
            {
                ViewModel?.OpenLinkCommand?.Execute(_selectedNotification);
                HidePicker();
            };
            view.FindViewById<Button>(S.layout_actionSheetPicker_copyLink).Click += (sender, e) =>
            {
                ViewModel?.CopyLinkCommand?.Execute(_selectedNotification);
                HidePicker();
            };

            // The sheet is opened by messages from item view models rather than by a button in
            // this view, so the fragment subscribes here.
            showPickerToken = MvvmCross.Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<NotificationsShowActionSheetMessage>(OnShowPicker);
        }

        /// <summary>
        /// Used on devices below API 23. It runs StartDisplayingCommand on every
        /// NotificationItemViewModel in the fully visible range and skips any other items.
        /// </summary>
        private void OnScrollChange(MvxRecyclerView recycler, LinearLayoutManager layoutManager)
        {
            var source = recycler?.Adapter?.ItemsSource;
            if (source == null)
                return;

            int index1 = layoutManager.FindFirstCompletelyVisibleItemPosition();
            int index2 = layoutManager.FindLastCompletelyVisibleItemPosition();
            if (index1 >= 0 && index2 >= 0)
            {
                lock (source)
                {
                    var itemsCount = source.Count();

                    if (itemsCount > 0)
                    {
                        for (int i = index1; i <= index2; i++)
                        {
                            if (i >= itemsCount)
                                break;

                            (source.ElementAt(i) as NotificationItemViewModel)?.StartDisplayingCommand?.Execute();
                        }
                    }
                }
            }
        }

        private void ShowPicker()
        {
            bottomSheetVisible = true;

            // Same show sequence as the details screen: the flag is set first, and nothing
            // animates if either view is missing or both are already visible.
            if (viewOverlay == null || viewOverlayTopSpace == null || (viewOverlay.Visibility == ViewStates.Visible && viewOverlayTopSpace.Visibility == ViewStates.Visible))
                return;

            Android.App.Application.SynchronizationContext.Post(_ =>
            {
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

            bottomSheetVisible = false;

            // The selection is dropped as soon as the sheet starts closing. Link buttons run their
            // command before calling HidePicker, so they still receive it.
            _selectedNotification = null;
        }

        private void OnShowPicker(NotificationsShowActionSheetMessage obj)
        {
            _selectedNotification = obj.Notification;
            ShowPicker();
        }

        public override void OnDestroyView()
        {
            // Disposing the token here means later messages no longer call ShowPicker once this
            // view is gone.
            _selectedNotification = null;
            if (showPickerToken != null)
            {
                showPickerToken.Dispose();
                showPickerToken = null;
            }

            base.OnDestroyView();
        }

        public bool BackPressed()
        {
            if (bottomSheetVisible)
            {
                HidePicker();
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Paging adapter for a notification list. By default it has no header and uses view_more_item
    /// as the footer.
    /// </summary>
    public class NotificationsPagingMvxRecyclerAdapter : PagingMvxRecyclerAdapter
    {
        public NotificationsPagingMvxRecyclerAdapter(IMvxBindingContext bindingContext, Core.ViewModels.RefreshViewModel vm, int headerLayout = HeaderLayoutNotUsed, int footerLayout = Resource.Layout.view_more_item)
            : base(bindingContext, vm, headerLayout, footerLayout, false)
        {
        }

        /// <summary>
        /// Pairs with StartDisplayingCommand on scroll: a row that detaches stops displaying.
        /// Holders whose data context is not a NotificationItemViewModel, such as the footer, fall
        /// through the casts.
        /// </summary>
        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            ((holder as IMvxRecyclerViewHolder)?.DataContext as NotificationItemViewModel)?.StopDisplayingCommand?.Execute();
            base.OnViewDetachedFromWindow(holder);
        }
    }
}
