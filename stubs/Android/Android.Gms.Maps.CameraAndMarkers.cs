// Stand-in for Google Maps of Google Play services (camera, markers from options, icons, map settings and clicks; not served here): written from this app's callers (Views/Discount). Plain state: no tiles are fetched or drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Maps.Model;
using Android.Runtime;

namespace Android.Gms.Maps
{
    public partial class GoogleMap
    {
        public const int MapTypeNormal = 1;

        public int MapType { get; set; } = MapTypeNormal;

        public bool MyLocationEnabled { get; set; }

        public UiSettings UiSettings { get; } = new UiSettings();

        /// <summary>Where the camera looks and how close; it moves at once, animated or not.</summary>
        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), 2);

        public void MoveCamera(CameraUpdate update) => CameraPosition = update.ApplyTo(CameraPosition);

        public void AnimateCamera(CameraUpdate update) => MoveCamera(update);

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(this, options.Position);
            marker.SetIcon(options.Icon);
            return marker;
        }

        public IOnMarkerClickListener MarkerClickListener { get; private set; }

        public IOnMapClickListener MapClickListener { get; private set; }

        /// <summary>
        /// No taps happen in this stub, so both listeners are only stored and never called; Google
        /// Maps calls them when a marker or the map is tapped.
        /// </summary>
        public void SetOnMarkerClickListener(IOnMarkerClickListener listener) => MarkerClickListener = listener;

        public void SetOnMapClickListener(IOnMapClickListener listener) => MapClickListener = listener;

        public partial interface IOnMarkerClickListener : IJavaObject
        {
            bool OnMarkerClick(Marker marker);
        }

        public partial interface IOnMapClickListener : IJavaObject
        {
            void OnMapClick(LatLng point);
        }
    }

    public partial class UiSettings : Java.Lang.Object
    {
        public bool MyLocationButtonEnabled { get; set; } = true;

        public bool ZoomControlsEnabled { get; set; }

        public bool MapToolbarEnabled { get; set; } = true;

        public bool CompassEnabled { get; set; } = true;

        public bool RotateGesturesEnabled { get; set; } = true;
    }

    /// <summary>A change of the camera: a new target, a zoom, or both.</summary>
    public partial class CameraUpdate : Java.Lang.Object
    {
        private readonly Func<CameraPosition, CameraPosition> _apply;

        internal CameraUpdate(Func<CameraPosition, CameraPosition> apply)
        {
            _apply = apply;
        }

        internal CameraPosition ApplyTo(CameraPosition position) => _apply(position);
    }

    public static partial class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLng(LatLng latLng) => new CameraUpdate(p => new CameraPosition(latLng, p.Zoom));

        /// <summary>
        /// No zoom is clamped in this stub, so ZoomOut from 2 gives 1, unlike Google Maps, which
        /// keeps the zoom between the map's minimum and maximum levels.
        /// </summary>
        public static CameraUpdate ZoomTo(float zoom) => new CameraUpdate(p => new CameraPosition(p.Target, zoom));

        public static CameraUpdate ZoomIn() => new CameraUpdate(p => new CameraPosition(p.Target, p.Zoom + 1));

        public static CameraUpdate ZoomOut() => new CameraUpdate(p => new CameraPosition(p.Target, p.Zoom - 1));

        /// <summary>Centres the camera on the bounds; the zoom that fits them depends on the screen, which there is none of here, so it stays.</summary>
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => new CameraUpdate(p => new CameraPosition(bounds.Center, p.Zoom));
    }
}

namespace Android.Gms.Maps.Model
{
    public partial class LatLng : Android.OS.IParcelable
    {
    }

    public partial class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        public LatLng Target { get; }

        public float Zoom { get; }
    }

    /// <summary>The smallest box holding the points included.</summary>
    public partial class LatLngBounds : Java.Lang.Object
    {
        public LatLngBounds(LatLng southwest, LatLng northeast)
        {
            Southwest = southwest;
            Northeast = northeast;
        }

        public LatLng Southwest { get; }

        public LatLng Northeast { get; }

        /// <summary>
        /// The centre is a plain mean of the corners, so bounds running from longitude 170 to -170
        /// centre on 0 here, where Google Maps gives 180.
        /// </summary>
        public LatLng Center => new LatLng((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + Northeast.Longitude) / 2);

        public partial class Builder : Java.Lang.Object
        {
            private readonly List<LatLng> _points = new List<LatLng>();

            public Builder Include(LatLng point)
            {
                _points.Add(point);
                return this;
            }

            public LatLngBounds Build()
            {
                // An empty builder throws a plain Java.Lang.Throwable here, where Google Maps
                // throws IllegalStateException; longitudes are taken as a plain minimum and
                // maximum, never as a box across the antimeridian.
                if (_points.Count == 0)
                    throw new Java.Lang.Throwable("no included points");
                return new LatLngBounds(
                    new LatLng(_points.Min(p => p.Latitude), _points.Min(p => p.Longitude)),
                    new LatLng(_points.Max(p => p.Latitude), _points.Max(p => p.Longitude)));
            }
        }
    }

    /// <summary>An image for a marker: a drawable resource.</summary>
    public partial class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(int resourceId)
        {
            ResourceId = resourceId;
        }

        public int ResourceId { get; }
    }

    public static partial class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(resourceId);
    }

    public partial class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }

        public BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetPosition(LatLng position)
        {
            Position = position;
            return this;
        }

        public MarkerOptions SetIcon(BitmapDescriptor icon)
        {
            Icon = icon;
            return this;
        }
    }

    public partial class Marker
    {
        public BitmapDescriptor Icon { get; private set; }

        public Java.Lang.Object Tag { get; set; }

        public void SetIcon(BitmapDescriptor icon) => Icon = icon;
    }
}
