// Stand-in for Plugin.Geolocator (not served here): written from this app's callers.
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public interface IGeolocator
    {
        bool IsGeolocationAvailable { get; }

        bool IsGeolocationEnabled { get; }

        Task<Position> GetPositionAsync();
    }

    public class Position
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new NoDeviceGeolocator();
    }

    /// <summary>
    /// This machine has no location hardware: geolocation is unavailable and no position is
    /// known.
    /// </summary>
    internal class NoDeviceGeolocator : IGeolocator
    {
        public bool IsGeolocationAvailable => false;

        public bool IsGeolocationEnabled => false;

        public Task<Position> GetPositionAsync() => Task.FromResult<Position>(null);
    }
}
