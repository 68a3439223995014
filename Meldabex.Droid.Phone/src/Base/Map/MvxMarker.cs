/*
 * Pairs a bound item with its Google Map marker. Position reads and writes the marker's own
 * position, so setting it moves the pin on the map.
 */
using Android.Gms.Maps.Model;

namespace Meldabex.Droid.Phone.Base.Map;

public class MvxMarker<T> : Java.Lang.Object where T : class
{
    public T Item { get; private set; }

    public Marker Pin { get; private set; }

    public LatLng Position
    {
        get => Pin.Position;
        set => Pin.Position = value;
    }

    public MvxMarker(T item, Marker pin)
    {
        Item = item;
        Pin = pin;
    }
}
