/*
 * Hosts the cabinet's sub-pages as child fragments in one container and switches between them
 * whenever the view model's SelectedPage changes. SetCurrentFragment maps the page type to a
 * fragment class, and PresentFragment reuses or creates that fragment by tag, detaches the current
 * one, attaches the new one and updates the toolbar shadow. The settings page gets a crop callback
 * that fades a crop overlay in, and its cancel and done buttons fade it out. OnViewCreated looks
 * up the views and shows the first page before subscribing to the view model, and OnDestroyView
 * removes that subscription.
 */
using System;
using System.ComponentModel;
using System.IO.Compression;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Fragment.App;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels.Cabinet;
using Meldabex.Droid.Phone.Base.Interfaces;
using Meldabex.Droid.Phone.Base.Listeners;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Views._base;
using Meldabex.Droid.Phone.Views.Cabinet.Activities;
using Meldabex.Droid.Phone.Views.Cabinet.Details;
using Meldabex.Droid.Phone.Views.Cabinet.Orders;
using Meldabex.Droid.Phone.Views.Cabinet.Profile;
using Meldabex.Droid.Phone.Views.Cabinet.Settings;
using Meldabex.Droid.Phone.Views.Cabinet.Tickets;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace Meldabex.Droid.Phone.Views.Cabinet
{
    [Obsolete]
    public class CabinetFragment : MeldabexCommonFragment<CabinetViewModel>
    {
        /// <summary>
        /// The child currently attached in the container. SetCurrentFragment compares its type to
        /// skip a transaction for the same page, and PresentFragment detaches it before attaching
        /// the next page.
        /// </summary>
        private MvxFragment _selectedFragment;
        private int _frameLayoutId;
        private FrameLayout _toolbarShadow;
        
        private RelativeLayout _cropLayout;
        /// <summary>
        /// Holds the byte-array callback passed in by the settings page when it asks for a crop. It
        /// is replaced on each request.
        /// </summary>
        private Action<byte[]> _onDoneCrop;

        public CabinetFragment() : base(
            Resource.Layout.fragment_cabinet)
        {
            StatusBarType = StatusBarType.White;
        }

        /// <summary>
        /// Only a SelectedPage change switches the child page. Other property changes are ignored.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.SelectedPage))
            {
                SetCurrentFragment();
            }
        }

        /// <summary>
        /// Called through SettingsFragment.GetCroppedImage. It shows the overlay and keeps the
        /// callback. The bitmap argument is not used here.
        /// </summary>
        private void GetCroppedImageDelegate(Bitmap arg1, Action<byte[]> arg2)
        {
            ShowCropLayout();
            _onDoneCrop = arg2;
        }

        private void CancelCropClick(object sender, EventArgs e)
        {
            HideCropLayout();
        }

        private void DoneCropClick(object sender, EventArgs e)
        {
            HideCropLayout();
        }

        private void HideCropLayout()
        {
            var fadeOutAnim = AnimationUtils.LoadAnimation(Context, Resource.Animation.fade_out);

            // Post defers the work to the view's message queue, so the layout is in place before
            // the animation runs.
            _cropLayout.Post(() =>
            {
                fadeOutAnim.SetAnimationListener(new AnimationListener
                {
                    OnAnimationStarted = _ => _cropLayout.Visibility = ViewStates.Gone
                });

                _cropLayout.StartAnimation(fadeOutAnim);
            });
        }

        private void ShowCropLayout()
        {
            var fadeInAnim = AnimationUtils.LoadAnimation(Context, Resource.Animation.fade_in);

            _cropLayout.Post(() =>
            {
                // Invisible keeps the overlay's layout space while it stays hidden, until the
                // listener makes it visible when the fade-in begins.
                _cropLayout.Visibility = ViewStates.Invisible;
                
                // only after animation starts set layout visibility to VISIBLE to avoid telling user we are working here :)
                fadeInAnim.SetAnimationListener(new AnimationListener
                {
                    OnAnimationStarted = _ => _cropLayout.Visibility = ViewStates.Visible
                });

                _cropLayout.StartAnimation(fadeInAnim);
            });
        }


        private void SetCurrentFragment()
        {
            // If no page is selected, or the page type matches none of the cases, type stays null
            // and the shown child is left unchanged.
            Type type = null;

            if (ViewModel?.SelectedPage is not null)
            {
                switch (ViewModel.SelectedPage.PageType)
                {
                    case CabinetPage.CabinetPageType.Details:
                        type = typeof(CabinetDetailsFragment);
                        break;

                    case CabinetPage.CabinetPageType.TicketsOrders:
                        type = typeof(TicketsOrdersFragment);
                        break;

                    case CabinetPage.CabinetPageType.Profile:
                        type = typeof(ProfileFragment);
                        break;

                    case CabinetPage.CabinetPageType.Activities:
                        type = typeof(ActivitiesFragment);
                        break;

                    case CabinetPage.CabinetPageType.Settings:
                        type = typeof(SettingsFragment);
                        break;

                    case CabinetPage.CabinetPageType.ShopOrders:
                        type = typeof(ShopOrdersFragment);
                        break;
                }

                if (type is not null)
                {
                    // Selecting the page that is already shown does nothing, even if the view
                    // model has changed.
                    if (_selectedFragment is not null && _selectedFragment.GetType() == type)
                    {
                        return;
                    }

                    PresentFragment(type, ViewModel.SelectedPage.ViewModel);
                }
            }
        }

        private MvxFragment CreateFragment(Type type, IMvxViewModel vm)
        {
            // The type must have a parameterless constructor and derive from MvxFragment.
            // Otherwise the cast gives null and the next line throws.
            var fragment = Activator.CreateInstance(type) as MvxFragment;
            fragment.ViewModel = vm;

            if (type == typeof(SettingsFragment))
            {
                ((SettingsFragment)fragment).GetCroppedImage = GetCroppedImageDelegate;
            }

            return fragment;
        }

        private void PresentFragment(Type newFragmentType, IMvxViewModel vm)
        {
            var trans = ChildFragmentManager.BeginTransaction();

            // The full type name is the tag, so the child manager holds at most one instance per
            // page type and reuses it on later visits.
            var tag = newFragmentType.ToString();

            // The shadow is hidden for the settings and tickets/orders pages and shown for all
            // other pages.
            bool toolbarShadowVisibility = newFragmentType == typeof(SettingsFragment)
                                           || newFragmentType == typeof(TicketsOrdersFragment);

            _toolbarShadow.Visibility = toolbarShadowVisibility
                ? ViewStates.Gone
                : ViewStates.Visible;

            var fragment = ChildFragmentManager.FindFragmentByTag(tag) as MvxFragment;

            if (fragment is null)
            {
                fragment = CreateFragment(newFragmentType, vm);
                trans.Add(_frameLayoutId, fragment, tag);
            }
            else if (fragment.ViewModel is null || fragment.ViewModel != vm)
            {
                // A reused fragment found by tag gets the currently selected page's view model, so
                // it shows current data.
                fragment.ViewModel = vm;
            }

            // This is set for reused instances too, because a fragment found by tag did not pass
            // through CreateFragment.
            if (fragment is SettingsFragment settingsFragment)
            {
                settingsFragment.GetCroppedImage = GetCroppedImageDelegate;
            }

            trans.SetCustomAnimations(Resource.Animation.fade_in, Resource.Animation.fade_out);

            // On the first call nothing is attached yet, so only the attach runs.
            if (_selectedFragment is not null)
            {
                trans.Detach(_selectedFragment);
            }

            trans.Attach(fragment);

            // The host activity must implement ICommonActivity. CommitNow applies the switch at
            // once. When the activity is inactive, CommitAllowingStateLoss avoids the exception
            // that a commit after state saving would throw.
            if ((Activity as ICommonActivity).IsActive)
            {
                trans.CommitNow();
            }
            else
            {
                trans.CommitAllowingStateLoss();
            }

            _selectedFragment = fragment;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            
            // _toolbarShadow must be found before SetCurrentFragment, because PresentFragment
            // writes its visibility.
            _frameLayoutId = Resource.Id.container;
            _toolbarShadow = View.FindViewById<FrameLayout>(Resource.Id.toolbarShadowView);

            SetCurrentFragment();
            // SetCurrentFragment returns without touching the shadow when the page type is
            // unchanged or no page is chosen, so visibility is applied here from whatever is
            // selected.
            var toolbarShadowVisibility = _selectedFragment is not null &&
                                          (_selectedFragment.GetType() == typeof(SettingsFragment)
                                           || _selectedFragment.GetType() == typeof(TicketsOrdersFragment));

            _toolbarShadow.Visibility = toolbarShadowVisibility
                ? ViewStates.Gone
                : ViewStates.Visible;

            // The view model is subscribed only after the first page is shown, so the initial
            // selection does not run twice.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            
            _cropLayout = view.FindViewById<RelativeLayout>(Resource.Id.cropLayout);

            view.FindViewById<Button>(Resource.Id.cancelCipButton).Click += CancelCropClick;
            view.FindViewById<Button>(Resource.Id.doneClipButton).Click += DoneCropClick;
        }

        public override void OnDestroyView()
        {
            // This pairs with the subscription in OnViewCreated, so a recreated view does not add
            // a second handler.
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            base.OnDestroyView();
        }
    }
}
