// Stand-in for Android.Util of Xamarin.Android (not served here): written from this app's callers.
using System;

namespace Android.Util
{
    /// <summary>Logcat: written to the debug output, where a debugger shows it.</summary>
    public static partial class Log
    {
        public static int Debug(string tag, string message) => Write("D", tag, message);

        public static int Info(string tag, string message) => Write("I", tag, message);

        public static int Warn(string tag, string message) => Write("W", tag, message);

        public static int Error(string tag, string message) => Write("E", tag, message);

        private static int Write(string level, string tag, string message)
        {
            System.Diagnostics.Debug.WriteLine($"{level}/{tag}: {message}");
            // Always 0 here; Android's Log methods return the number of bytes written.
            return 0;
        }
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2
    }

    public partial class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 2f;

        public float ScaledDensity { get; set; } = 2f;
    }

    public static partial class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip:
                    return value * metrics.Density;
                case ComplexUnitType.Sp:
                    return value * metrics.ScaledDensity;
                default:
                    return value;
            }
        }
    }
}
