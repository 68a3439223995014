// Stand-in for Microsoft.Maui.ApplicationModel (its device calls throw on plain net10.0): written from this app's callers.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using DeviceServices;

namespace Microsoft.Maui.ApplicationModel
{
    public static class VersionTracking
    {
        /// <summary>
        /// The running program's version: the entry assembly's, e.g. "1.0.0.0".
        /// </summary>
        public static string CurrentVersion => (Assembly.GetEntryAssembly() ?? typeof(VersionTracking).Assembly).GetName().Version?.ToString();
    }

    public static class MainThread
    {
        /// <summary>
        /// No UI loop here: the calling thread stands for the main thread and runs the action at once.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            action();
        }
    }

    /// <summary>
    /// No browser here: the page is recorded in DeviceLog.
    /// </summary>
    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            DeviceLog.Record("browser", uri);
            return Task.CompletedTask;
        }
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }

    /// <summary>
    /// Each permission starts Unknown; a request is answered with RequestAnswer (the user's tap),
    /// recorded in DeviceLog, and kept for later checks.
    /// </summary>
    public static class Permissions
    {
        private static readonly Dictionary<Type, PermissionStatus> _statuses = new Dictionary<Type, PermissionStatus>();

        public static PermissionStatus RequestAnswer { get; set; } = PermissionStatus.Granted;

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>()
        {
            lock (_statuses)
            {
                return Task.FromResult(_statuses.TryGetValue(typeof(TPermission), out var status) ? status : PermissionStatus.Unknown);
            }
        }

        public static Task<PermissionStatus> RequestAsync<TPermission>()
        {
            var status = RequestAnswer;
            lock (_statuses)
            {
                _statuses[typeof(TPermission)] = status;
            }
            DeviceLog.Record("permission", $"{typeof(TPermission).Name} -> {status}");
            return Task.FromResult(status);
        }

        public class Photos
        {
        }

        public class LocationWhenInUse
        {
        }
    }
}
