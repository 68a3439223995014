// Stand-in for Android.Runtime of Xamarin.Android (not served here): written from this app's callers.
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2
    }

    public partial interface IJavaObject
    {
    }

    /// <summary>Names the Java class a .NET type stands for; nothing reads it here.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor)]
    public partial class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public static partial class Extensions
    {
        /// <summary>A plain cast: every object here is already its .NET type (null when it is not a T).</summary>
        public static T JavaCast<T>(this IJavaObject instance) where T : class, IJavaObject => instance as T;
    }
}
