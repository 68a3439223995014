/*
 * Sends a screen-navigation analytics event. NavigateTo skips empty screen names, builds a request
 * from the screen name, device token, OS and form-factor labels, timestamp and coordinates, then
 * hands it to the analytics API service. Both services come from the MvvmCross container on first
 * use and are cached in fields. Without a device service the token is null and both labels fall
 * back to their defaults. Failures are logged rather than thrown.
 */
using Meldabex.API.Services;
using MvvmCross;
using System;
using System.Threading.Tasks;
using MvvmCross.Logging;
using Meldabex.API.Models.Analytic;
using Meldabex.Core.Models;
using System.Threading;
using System.Globalization;

namespace Meldabex.Core.Services.Analytics
{
    public class MeldabexAnalyticsService : IMeldabexAnalyticsService
    {
        protected IMeldabexAnalyticsApiService MeldabexAnalyticsApiService => meldabexAnalyticsApiService ?? (meldabexAnalyticsApiService = Mvx.Resolve<IMeldabexAnalyticsApiService>());
        private IMeldabexAnalyticsApiService meldabexAnalyticsApiService;

        /// <summary>
        /// Resolves only when a container exists and can supply the service. A null result is not
        /// cached, so every later access tries the lookup again.
        /// </summary>
        public IDeviceService DeviceService => deviceService ?? (deviceService = MvvmCross.Mvx.IoCProvider?.CanResolve<IDeviceService>() ?? false ? Mvx.Resolve<IDeviceService>() : null);
        private IDeviceService deviceService;

        public async Task NavigateTo(string screenName, double latitude, double longitude)
        {
            try
            {
                if (string.IsNullOrEmpty(screenName))
                {
                    return;
                }
                // Latitude and longitude are formatted with the invariant culture, so 59.93 is
                // sent as "59.93" under any device culture. The timestamp is in UTC seconds.
                var request = new AnalyticInteractionsModel
                {
                    Interactions = new AnalyticInteractions
                    {
                        ContentTitle = screenName,
                        Timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                        Id = DeviceService?.Token,
                        LocOrigin = GetDeviceOS(),
                        DeviceFt = GetGetDevicePlatform(),
                        Latitude = latitude.ToString(CultureInfo.InvariantCulture),
                        Longitude = longitude.ToString(CultureInfo.InvariantCulture)
                    }
                };

                // CancellationToken.None means the caller cannot cancel this send.
                await MeldabexAnalyticsApiService.SendEvent(request, CancellationToken.None);
            }
            catch (Exception e)
            {
                // Service lookup failures land here too, so no exception ever leaves NavigateTo.
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(e.BuildAllMessagesAndStackTrace());
            }
        }

        /// <summary>
        /// Maps the platform to a form factor: for example, iPad gives "TABLET". A missing device
        /// service or an unlisted platform gives "MOBILE".
        /// </summary>
        private string GetGetDevicePlatform()
        {
            var devicePlatform = DeviceService?.Platform;
            if (devicePlatform != null)
                switch (devicePlatform.Value)
                {
                    case PlatformType.iPhone:
                    case PlatformType.DroidPhone:
                        return "MOBILE";
                    case PlatformType.iPad:
                    case PlatformType.DroidTablet:
                        return "TABLET";
                }

            return "MOBILE";
        }

        /// <summary>
        /// Apple platforms give the iOS label and Droid platforms the Android label. Anything else,
        /// including a missing device service, also gives the iOS label.
        /// </summary>
        private string GetDeviceOS()
        {
            var devicePlatform = DeviceService?.Platform;
            if (devicePlatform != null)
                switch (devicePlatform.Value)
                {
                    case PlatformType.iPhone:
                    case PlatformType.iPad:
                        return "ZMOBILE_APP_IOS";
                    case PlatformType.DroidPhone:
                    case PlatformType.DroidTablet:
                        return "ZMOBILE_APP_AND";
                }

            return "ZMOBILE_APP_IOS";
        }

    }
}
