/*
 * Shows discount shops on a Google map inside the pager's map page, with zoom buttons, a
 * user-location button and an info panel for the tapped shop. OnViewCreated checks Google Play
 * Services, binds the panel views, creates a child DiscountMvxMapFragment that shares this view
 * model, and subscribes to its marker, map-click and map-created events and to the view model's
 * PropertyChanged. selectedMarker holds the selection: a marker tap sets it, a map tap clears it,
 * and SetAnnotationViewState copies it into the panel. The selected pin's position is saved across
 * recreation and matched to a marker once the map reports ready; before that, ZoomToAll does
 * nothing. The lifecycle overrides pass pause, resume and destroy on to the child map and keep the
 * zoom level in a static field.
 */
using Meldabex.Core.ViewModels.Discount.Items;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Android.Views;
using Android.OS;
using Meldabex.Core.ViewModels;
using Meldabex.Core.ViewModels.Discount;
using Android.Gms.Maps.Model;
using Android.Gms.Maps;
using System.ComponentModel;
using Meldabex.API.Services;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using System.Linq;
using Acr.UserDialogs;
using System;
using MvvmCross;
using MvvmCross.IoC;
using AndroidX.ConstraintLayout.Widget;
using Android.Widget;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Base.Map;
using Meldabex.Droid.Phone.Views.Discount.Map;
using AndroidX.Core.Content;
using Android.Content;
using Android.Content.PM;
using Android.Util;

namespace Meldabex.Droid.Phone.Views.Discount
{
    public class DiscountMapFragment : MvxFragment
    {
        /// <summary>
        /// Guards FocusOnUserLocation against overlapping runs when the location button is tapped
        /// again while a permission prompt is still pending.
        /// </summary>
        bool gettingPosition = false;
        /// <summary>
        /// Both OnSaveInstanceState and OnViewCreated use this one field as the bundle key, so they
        /// always agree.
        /// </summary>
        private static string SELECTED_SHOP_POSITION_KEY = "SELECTED_SHOP_ID_KEY";
        /// <summary>
        /// Static, so it is shared by all instances and outlives the fragment. OnPause writes it,
        /// and OnMapCreated reads it with 10 as the fallback.
        /// </summary>
        static float? zoom = null;
        /// <summary>
        /// The current selection; null means no shop is selected and the panel is hidden.
        /// </summary>
        MvxMarker<DiscountShopItemVm> selectedMarker = null;
        private Meldabex.Droid.Phone.Views.Discount.Map.DiscountMvxMapFragment _mapFragment;
        /// <summary>
        /// Stays null until OnViewCreated passes the Play Services check, so every user of it needs
        /// a null check.
        /// </summary>
        public DiscountMvxMapFragment MapFragment => _mapFragment;

        private ConstraintLayout annotation;
        private ScrollView annotationScrollView;
        private GlideImageView annotationImage;
        private TextView annotationName, annotationDescription, annotationUrl;
        
        /// <summary>
        /// Set only by OnMapCreated; ZoomToAll refuses to move the camera before then.
        /// </summary>
        private bool _mapReady = false;
        /// <summary>
        /// Position read from the saved bundle; OnMapCreated turns it back into a marker once the
        /// pins exist.
        /// </summary>
        private LatLng pendingSelectedShopPosotion = null;
        public DiscountViewModel DiscountVM => ViewModel as DiscountViewModel;

        /// <summary>
        /// Needs the panel views bound, which happens only in the success branch of OnViewCreated.
        /// </summary>
        private void SetAnnotationViewState()
        {
            if(selectedMarker != null)
            {
                annotationImage.ImageUrl = selectedMarker.Item.ImageUrl;
                annotationName.Text = selectedMarker.Item.Name;
                annotationDescription.Text = selectedMarker.Item.Description;
                annotationUrl.Text = selectedMarker.Item.WebUrl;
                annotationUrl.Visibility = selectedMarker.Item.WebUrl.IsNullOrEmpty().ToInvertedVisibility();
                // Scrolls to the top, so a newly selected shop's text does not open at the
                // previous shop's scroll offset.
                annotationScrollView.FullScroll(FocusSearchDirection.Up);
                annotation.Visibility = ViewStates.Visible;
            } 
            else
            {
                annotation.Visibility = ViewStates.Gone;
            }
        }

        private void OnMapClicked(object sender, System.EventArgs e)
        {
            selectedMarker = null;
            SetAnnotationViewState();
        }

        private void OnMarkerClicked(object sender, MvxMarker<DiscountShopItemVm> e)
        {
            selectedMarker = e;
            // Moves the tapped pin to the centre of the map before the panel shows.
            _mapFragment.Center = e.Position;
            SetAnnotationViewState();
        }

        private async void OnUserLocationButtonClick(object sender, System.EventArgs e)
        {
            await FocusOnUserLocation();
        }

        /// <summary>
        /// Fits the camera to every shop that has both coordinate strings. A disposed map wrapper
        /// is ignored, and the camera stays where it is.
        /// </summary>
        private void ZoomToAll()
        {
            try
            {
                if (_mapFragment?.Map is null || !_mapReady)
                {
                    return;
                }

                if (DiscountVM?.Shops?.Any() == true)
                {
                    LatLngBounds.Builder builder = new LatLngBounds.Builder();
                    foreach (var item in DiscountVM.Shops)
                    {
                        Coordinate coordinate = item.Model.Coordinates;
                        if (!coordinate.Latitude.IsNullOrEmpty() && !coordinate.Longitude.IsNullOrEmpty())
                        {
                            // Parsed with the invariant culture, so "55.75" reads as 55.75
                            // whatever the device locale's decimal separator.
                            builder.Include(new LatLng(double.Parse(coordinate.Latitude, NumberFormatInfo.InvariantInfo), double.Parse(coordinate.Longitude, NumberFormatInfo.InvariantInfo)));
                        }
                    }

                    // The 70 dp padding is converted to pixels: at a density of 3.0 that is 210 px
                    // kept clear around the bounds.
                    CameraUpdate cameraUpdate = CameraUpdateFactory.NewLatLngBounds(builder.Build(), (int)(TypedValue.ApplyDimension(ComplexUnitType.Dip, 70, Context.Resources.DisplayMetrics)));
                    _mapFragment.Map.AnimateCamera(cameraUpdate);
                }
            }
            catch (System.ObjectDisposedException)
            {

            }

        }

        /// <summary>
        /// Checks the LocationWhenInUse permission and asks for it when it is not granted; if the
        /// user refuses, the method returns early. Exceptions are swallowed so a later tap can try
        /// again.
        /// </summary>
        private async Task FocusOnUserLocation()
        {
            if (gettingPosition)
                return;
            try
            {
                var result = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                if (result != PermissionStatus.Granted)
                {
                    result = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                    if (result != PermissionStatus.Granted)
                    {
                        //Пользователь запретил доступ к геолокации
                        return;
                    }
                }
                gettingPosition = true;
            }
            catch (Exception)
            {
                //Ой, что-то сломалось! Но пользователю об этом знать не обязательно, попробуем ещё раз в следующий вызов
            }
            gettingPosition = false;
        }

        

        #region registratiors
        /// <summary>
        /// Runs once the child map is ready. A restored position is matched to a pin; with no match
        /// the camera fits all shops, otherwise the pin is highlighted, zoomed, centred and shown
        /// in the panel.
        /// </summary>
        private void OnMapCreated(object sender, EventArgs e)
        { 
            _mapReady = true;
            if(pendingSelectedShopPosotion != null)
            {
                // Exact double equality works here because the saved LatLng is the pin's own
                // Position. If no pins exist yet, FirstOrDefault yields null and the camera fits
                // all shops instead.
                selectedMarker = _mapFragment.Markers.MarkerWrappers.FirstOrDefault(p => p.Pin.Position.Latitude == pendingSelectedShopPosotion.Latitude && p.Pin.Position.Longitude == pendingSelectedShopPosotion.Longitude);
            }

            if(selectedMarker is null)
            {
                ZoomToAll();
            }
            else
            {
                _mapFragment.Markers.SelectShop(selectedMarker);
                // MoveCamera applies the zoom without animation before the centre is set, so the
                // restored view appears at once.
                _mapFragment.Map.MoveCamera(CameraUpdateFactory.ZoomTo(zoom ?? 10));
                _mapFragment.Center = new LatLng(selectedMarker.Position.Latitude, selectedMarker.Position.Longitude);
                SetAnnotationViewState();
            }
        }

        private void DiscountVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new Shops value refits the camera; other property changes are ignored.
            if(e.PropertyName == nameof(DiscountVM.Shops))
            {
                ZoomToAll();
            }
        }

        #endregion

        /// <summary>
        /// The binding context must be set before BindingInflate so the layout's bindings resolve
        /// against this fragment. If inflation throws, the exception goes to
        /// BuildAllMessagesAndStackTrace and a blank View is returned.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.EnsureBindingContextIsSet(inflater);
            View v = new View(Context);
            try
            {
                v = this.BindingInflate(Resource.Layout.screen_discount_map, null);
            }
            catch (Exception e)
            {
                e.BuildAllMessagesAndStackTrace();
            }
            return v;
        }

        /// <summary>
        /// Saves only the pin's LatLng, which is parcelable, because the markers are rebuilt along
        /// with the map.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            if(selectedMarker is not null)
            {
                outState.PutParcelable(SELECTED_SHOP_POSITION_KEY, selectedMarker.Pin.Position);
            }
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Does nothing until the child map exists, so the zoom buttons are safe to tap early.
        /// </summary>
        private void AnimateCamera(CameraUpdate cameraUpdate)
        {
            if (MapFragment?.Map is not null)
            {
                MapFragment.Map.AnimateCamera(cameraUpdate);
            }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            if (savedInstanceState != null && savedInstanceState.ContainsKey(SELECTED_SHOP_POSITION_KEY))
            {
                pendingSelectedShopPosotion = savedInstanceState.GetParcelable(SELECTED_SHOP_POSITION_KEY) as LatLng;
            }

            // A non-empty description means a Play Services problem. An alert is shown and the
            // whole map setup is skipped, leaving _mapFragment null.
            GoogleCheckResult googleCheckResult = GooglePlayServicesUtil.GetGooglePlayServiceStatus(this.Activity);
            string description = GooglePlayServicesUtil.GetDescription(googleCheckResult);

            if (!description.IsNullOrEmtpy())
            {
                // CallbackWhenRegistered waits to show the alert until IUserDialogs is registered
                // in the IoC container.
                Mvx.IoCProvider.CallbackWhenRegistered<IUserDialogs>(UserDialogs => UserDialogs.Alert(description));
            }
            else
            {
                view.FindViewById<ImageButton>(Resource.Id.plus_button).Click += (sender, e) =>
                {
                    AnimateCamera(CameraUpdateFactory.ZoomIn());
                };

                view.FindViewById<ImageButton>(Resource.Id.minus_button).Click += (sender, e) =>
                {
                    AnimateCamera(CameraUpdateFactory.ZoomOut());
                };

                view.FindViewById<ImageButton>(Resource.Id.user_button).Click += OnUserLocationButtonClick;

                annotation = View.FindViewById<ConstraintLayout>(Resource.Id.annotation_discount_shop);
                annotationImage = View.FindViewById<GlideImageView>(Resource.Id.annotation_discount_shop_image);
                annotationName = View.FindViewById<TextView>(Resource.Id.annotation_discount_shop_name);
                annotationDescription = View.FindViewById<TextView>(Resource.Id.annotation_discount_shop_description);
                annotationScrollView = View.FindViewById<ScrollView>(Resource.Id.annotation_discount_shop_scroll_view);
                annotationUrl = View.FindViewById<TextView>(Resource.Id.annotation_discount_shop_url);
                annotationUrl.Click += (sender, e) =>
                {
                    if (selectedMarker?.Item is not null && selectedMarker.Item.OpenLinkCommand.CanExecute())
                    {
                        selectedMarker.Item.OpenLinkCommand.Execute();
                    }
                };

                // The child gets the same ViewModel, so its pins come from the same Shops
                // collection that ZoomToAll reads.
                _mapFragment = new DiscountMvxMapFragment() { ViewModel = ViewModel };
                _mapFragment.MarkerClicked += OnMarkerClicked;
                _mapFragment.MapClicked += OnMapClicked;
                _mapFragment.OnMapCreated += OnMapCreated;

                if (DiscountVM is not null)
                {
                    DiscountVM.PropertyChanged += DiscountVM_PropertyChanged;
                }

                // CommitNow runs the transaction synchronously instead of queueing it, so the
                // child is attached when this method returns.
                ChildFragmentManager.BeginTransaction().Replace(Resource.Id.discount_fragment_container_map, _mapFragment).CommitNow();

                // With no selection yet this hides the panel; a restored selection is shown later,
                // from OnMapCreated.
                SetAnnotationViewState();
            }
        }

        /// <summary>
        /// Passes the pause on to the child map and stores its zoom for the next instance. It also
        /// turns off the my-location layer, which OnResume turns back on if permission is granted.
        /// </summary>
        public override void OnPause()
        {
            _mapFragment?.OnPause();
            if (_mapFragment?.Map is not null)
            {
                try
                {
                    zoom = _mapFragment.Map.CameraPosition.Zoom;
                    _mapFragment.Map.MyLocationEnabled = false;
                }
                catch(System.ObjectDisposedException)
                {

                }
            }
            base.OnPause();
        }

        /// <summary>
        /// Unsubscribing from PropertyChanged stops a view model that outlives this view from
        /// calling ZoomToAll on a destroyed map.
        /// </summary>
        public override void OnDestroyView()
        {
            if(_mapFragment is not null)
            {
                _mapFragment.OnDestroyView();
                try
                {
                    _mapFragment.MarkerClicked -= OnMarkerClicked;
                    _mapFragment.MapClicked -= OnMapClicked;
                    _mapFragment.OnMapCreated -= OnMapCreated;
                }
                catch
                {
                    //Звиняйте, ничего не осталось
                }
            }

            if(DiscountVM is not null)
            {
                DiscountVM.PropertyChanged -= DiscountVM_PropertyChanged;
            }

            base.OnDestroyView();
        }

        public override void OnDestroy()
        {
            // Drops the selection, so a later OnMapCreated falls back to the saved position or to
            // fitting all shops.
            selectedMarker = null;
            base.OnDestroy();
        }

        public override void OnResume()
        {
            base.OnResume();
            try
            {
                _mapFragment?.OnResume();
                if(_mapFragment is not null && _mapFragment.Map is not null)
                {
                    // The my-location layer is turned on only if the coarse or the fine location
                    // permission is granted; any exception here is swallowed.
                    _mapFragment.Map.MyLocationEnabled = ContextCompat.CheckSelfPermission(Android.App.Application.Context, "android.permission.ACCESS_COARSE_LOCATION") == Permission.Granted ||
                                ContextCompat.CheckSelfPermission(Android.App.Application.Context, "android.permission.ACCESS_FINE_LOCATION") == Permission.Granted;
                }
            }
            catch
            {
            }
        }
    }
}
