// Stand-in for Android.OS of Xamarin.Android (not served here): written from this app's callers.
using System;
using System.Collections.Generic;
using DeviceServices;

namespace Android.OS
{
    /// <summary>A key-value bag of saved state or intent extras.</summary>
    public partial class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public bool ContainsKey(string key) => _values.ContainsKey(key);

        public void PutString(string key, string value) => _values[key] = value;

        public string GetString(string key) => _values.TryGetValue(key, out var value) ? value as string : null;

        public void PutInt(string key, int value) => _values[key] = value;

        public int GetInt(string key) => _values.TryGetValue(key, out var value) && value is int i ? i : 0;

        public void PutBoolean(string key, bool value) => _values[key] = value;

        public bool GetBoolean(string key, bool defaultValue) => _values.TryGetValue(key, out var value) && value is bool b ? b : defaultValue;

        public override string ToString() => "Bundle[" + string.Join(", ", _values) + "]";
    }

    public enum BuildVersionCodes
    {
        JellyBean = 16,
        Kitkat = 19,
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33,
        UpsideDownCake = 34
    }

    /// <summary>The device this runs on: settable plain values, an Android 14 phone by default.</summary>
    public static partial class Build
    {
        public static string Model { get; set; } = "Meldabex host";

        public static string Device { get; set; } = "host";

        public static string Product { get; set; } = "host";

        public static partial class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.UpsideDownCake;

            public static string Sdk => ((int)SdkInt).ToString();

            public static string Release { get; set; } = "14";
        }
    }

    public static partial class Process
    {
        public static int MyPid() => Environment.ProcessId;

        /// <summary>Recorded, not done: the host process is not the app's to end.</summary>
        public static void KillProcess(int pid) => DeviceLog.Record("process", $"kill {pid}");
    }
}
