// Stand-in for Android.OS parcelables in bundles of Xamarin.Android (not served here): written from this app's callers.
namespace Android.OS
{
    public partial interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    public partial class Bundle
    {
        public void PutParcelable(string key, IParcelable value) => _values[key] = value;

        public Java.Lang.Object GetParcelable(string key) => _values.TryGetValue(key, out var value) ? value as Java.Lang.Object : null;
    }
}
