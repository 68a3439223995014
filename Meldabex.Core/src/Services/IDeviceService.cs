/*
 * Exposes the platform, token, package name, OS and app versions and device info, reads the
 * notification setting and opens the app settings.
 */
using Meldabex.Core.Models;
using Meldabex.Core.ViewModels;

namespace Meldabex.Core.Services
{
    public interface IDeviceService
    {
		PlatformType Platform { get; }
        string Token { get; }
		string PackageName { get; }
		string OSVersion { get; }
		string AppVersion { get; }
		string DeviceInfo { get; }

        bool GetApplicationNotificationSettings();
        void OpenAppSettings();
	}
}
