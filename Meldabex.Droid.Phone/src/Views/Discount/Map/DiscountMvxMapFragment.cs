/*
 * Sets up a Google map of discount shops and binds its marker set to the view model's Shops list.
 * CreateBinding configures the map once, registers this fragment for marker and map clicks, and
 * creates the marker set. A marker click raises MarkerClicked and selects that shop, and a map
 * click raises MapClicked and clears the selection. Setting Center animates the camera to the new
 * point.
 */
using System;
using Android;
using Android.Content.PM;
using Android.Content.Res;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using AndroidX.Core.Content;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using Meldabex.Core.ViewModels.Discount;
using Meldabex.Core.ViewModels.Discount.Items;
using Meldabex.Droid.Phone.Base.Map;

namespace Meldabex.Droid.Phone.Views.Discount.Map;

public class DiscountMvxMapFragment : MvxMapFragment, GoogleMap.IOnMarkerClickListener, GoogleMap.IOnMapClickListener
{
    /// <summary>
    /// This makes CreateBinding run only once, even if the base class calls it again.
    /// </summary>
    private bool _binded;
    private LatLng _center;
    public DiscountMapMarkerSet Markers { get; set; }

    public event EventHandler<MvxMarker<DiscountShopItemVm>> MarkerClicked;
    public event EventHandler MapClicked;

    /// <summary>
    /// The setter stores the point and animates the camera there. The getter returns the last value
    /// set, not the live camera position.
    /// </summary>
    public LatLng Center
    {
        get => _center;
        set
        {
            _center = value;

            var update = CameraUpdateFactory.NewLatLng(value);
            Map.AnimateCamera(update);
        }
    }

    protected override void CreateBinding()
    {
        if (_binded)
        {
            return;
        }

        try
        {
            // The my-location layer is on if either coarse or fine location permission is granted.
            // Its button stays hidden.
            Map.MyLocationEnabled = ContextCompat.CheckSelfPermission(Activity, Manifest.Permission.AccessCoarseLocation) == Permission.Granted ||
                                    ContextCompat.CheckSelfPermission(Activity, Manifest.Permission.AccessFineLocation) == Permission.Granted;
            Map.UiSettings.MyLocationButtonEnabled = false;
            Map.MapType = GoogleMap.MapTypeNormal;
            Map.UiSettings.ZoomControlsEnabled = false;
            Map.UiSettings.MapToolbarEnabled = false;
            Map.UiSettings.CompassEnabled = false;
            Map.UiSettings.RotateGesturesEnabled = false;

            Map.SetOnMarkerClickListener(this);
            Map.SetOnMapClickListener(this);

            Markers = new DiscountMapMarkerSet(Map);
        }
        catch (ObjectDisposedException)
        {
        }

        // The binding runs even if map setup threw ObjectDisposedException. In that case Markers
        // is whatever it was before.
        var set = this.CreateBindingSet<DiscountMvxMapFragment, DiscountViewModel>();
        set.Bind(Markers).For(m => m.ItemsSource).To(vm => vm.Shops);
        set.Apply();

        _binded = true;
    }

    public bool OnMarkerClick(Marker marker)
    {
        // Only markers tagged with a shop wrapper raise the event and get selected.
        if (marker.Tag is MvxMarker<DiscountShopItemVm> vm)
        {
            MarkerClicked?.Invoke(this, vm);
            Markers.SelectShop(vm);
        }

        // Returning true consumes the click, so the map's default behaviour is skipped. That means
        // no camera move and no info window.
        return true;
    }

    public void OnMapClick(LatLng point)
    {
        // Listeners are told first, then every shop is deselected.
        MapClicked?.Invoke(this, EventArgs.Empty);
        Markers.DeselectShops();
    }
}
