// Stand-in for Google Maps of Google Play services (Android.Gms.Maps, Android.Gms.Maps.Model; not served here): written from this app's callers (Base/Map). Plain state: no tiles are fetched or drawn.
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.Gms.Maps
{
    public partial interface IOnMapReadyCallback : IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    /// <summary>
    /// A map: the markers on it. Nothing is fetched here, so the map has loaded as soon as it is
    /// asked (SetOnMapLoadedCallback calls back at once).
    /// </summary>
    public partial class GoogleMap : Java.Lang.Object
    {
        private readonly List<Model.Marker> _markers = new List<Model.Marker>();

        public IReadOnlyList<Model.Marker> Markers => _markers;

        public void SetOnMapLoadedCallback(IOnMapLoadedCallback callback) => callback?.OnMapLoaded();

        internal void RemoveMarker(Model.Marker marker) => _markers.Remove(marker);

        internal void AddMarkerToMap(Model.Marker marker) => _markers.Add(marker);

        public partial interface IOnMapLoadedCallback : IJavaObject
        {
            void OnMapLoaded();
        }
    }

    /// <summary>
    /// A fragment showing a map. Its view is a frame holding the map's drawing surface; the map is
    /// ready once asked for (GetMapAsync calls back with it).
    /// </summary>
    public partial class SupportMapFragment : AndroidX.Fragment.App.Fragment
    {
        private GoogleMap _map;

        public SupportMapFragment()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var context = inflater?.Context ?? container?.Context ?? Android.App.Application.Context;
            var frame = new FrameLayout(context);
            frame.AddView(new SurfaceView(context));
            return frame;
        }

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            _map ??= new GoogleMap();
            callback?.OnMapReady(_map);
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public partial class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public override bool Equals(object obj) => obj is LatLng other && other.Latitude == Latitude && other.Longitude == Longitude;

        public override int GetHashCode() => HashCode.Combine(Latitude, Longitude);

        public override string ToString() => $"lat/lng: ({Latitude},{Longitude})";
    }

    /// <summary>A pin on a map, at a position.</summary>
    public partial class Marker : Java.Lang.Object
    {
        private readonly GoogleMap _map;

        internal Marker(GoogleMap map, LatLng position)
        {
            _map = map;
            Position = position;
            map?.AddMarkerToMap(this);
        }

        public LatLng Position { get; set; }

        public void Remove() => _map?.RemoveMarker(this);
    }
}
