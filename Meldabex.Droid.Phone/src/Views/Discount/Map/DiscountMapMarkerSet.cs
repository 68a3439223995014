/*
 * Keeps Google Map pins in step with a collection of DiscountShopItemVm by overriding MarkerSet's
 * add and remove hooks and storing wrappers in MarkerWrappers. Each shop with both coordinate
 * strings becomes one ic_place pin wrapped in MvxMarker, and shops without coordinates get no pin.
 * Selection only changes icons: SelectShop puts ic_place_active on the matching pin and resets all
 * the others, and DeselectShops resets every pin.
 */
using System.Linq;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Meldabex.Core.ViewModels;
using Meldabex.Core.ViewModels.Discount;
using Meldabex.Core.ViewModels.Discount.Items;
using Meldabex.Droid.Phone.Base.Map;
using System.Globalization;

namespace Meldabex.Droid.Phone.Views.Discount.Map
{
    public class DiscountMapMarkerSet : MarkerSet<DiscountShopItemVm, MvxMarker<DiscountShopItemVm>>
    {
        public DiscountMapMarkerSet(GoogleMap map) : base(map)
        { 

        }

        /// <summary>
        /// Adds the pin to the map at once, with the default icon, and wraps it together with its
        /// view model.
        /// </summary>
        private MvxMarker<DiscountShopItemVm> SetupMarker(DiscountShopItemVm vm, double latitude, double longitude)
        {
            MarkerOptions markerOptions = new MarkerOptions();
            markerOptions.SetPosition(new LatLng(latitude, longitude));
            markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.ic_place));

            var marker = _map.AddMarker(markerOptions);

            var result = new MvxMarker<DiscountShopItemVm>(vm, marker);
            marker.Tag = result;

            return new MvxMarker<DiscountShopItemVm>(vm, marker);
        }

        /// <summary>
        /// Matches by comparing Pin objects, so the argument must be a wrapper whose Pin belongs to
        /// this set.
        /// </summary>
        public void SelectShop(MvxMarker<DiscountShopItemVm> item)
        {
            MarkerWrappers?.ForEach(p =>
            {
                if(p.Pin != item.Pin)
                {
                    p.Pin.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.ic_place));
                }
                else
                {
                    p.Pin.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.ic_place_active));
                }
            });
        }

        public void DeselectShops()
        {
            MarkerWrappers?.ForEach(p => p.Pin.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.ic_place)));
        }

        protected override void AddMarker(DiscountShopItemVm item)
        {
            // A null Coordinates gives null strings, so that shop is skipped without a pin.
            string latString = item.Model.Coordinates?.Latitude;
            string lonString = item.Model.Coordinates?.Longitude;

            if (!latString.IsNullOrEmtpy() && !lonString.IsNullOrEmtpy())
            {
                var list = new System.Collections.Generic.List<MvxMarker<DiscountShopItemVm>>
                        {
                            SetupMarker(item, double.Parse(latString, NumberFormatInfo.InvariantInfo), double.Parse(lonString, NumberFormatInfo.InvariantInfo))
                        };
                MarkerWrappers.AddRange(list);
            }
        }

        protected override void RemoveMarker(MvxMarker<DiscountShopItemVm> item)
        {
            item.Pin.Remove();
        }

        /// <summary>
        /// Matches on Model.Id, so every pin with that id is removed from both the map and
        /// MarkerWrappers.
        /// </summary>
        protected override void RemoveMarker(DiscountShopItemVm item)
        {
            var itemsToRemove = MarkerWrappers.Where(p => p.Item.Model.Id == item.Model.Id).ToList();
            if (itemsToRemove == null)
                return;
            itemsToRemove.ForEach(t => {
                t.Pin.Remove();
                MarkerWrappers.Remove(t);
            });
        }
    }
}
