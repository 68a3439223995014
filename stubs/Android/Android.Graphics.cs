// Stand-in for Android.Graphics and Android.Graphics.Drawables of Xamarin.Android (not served here): written from this app's callers.
using System;
using System.Globalization;
using System.IO;
using Android.Content.Res;

namespace Android.Graphics
{
    /// <summary>An ARGB colour.</summary>
    public partial struct Color
    {
        private int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public static Color Black => new Color(unchecked((int)0xFF000000));

        public static Color Transparent => new Color(0);

        public byte A
        {
            get => (byte)(_argb >> 24);
            set => _argb = (_argb & 0x00FFFFFF) | (value << 24);
        }

        public byte R => (byte)(_argb >> 16);

        public byte G => (byte)(_argb >> 8);

        public byte B => (byte)_argb;

        public int ToArgb() => _argb;

        /// <summary>"#RRGGBB" or "#AARRGGBB", as Android parses them.</summary>
        public static Color ParseColor(string colorString)
        {
            if (string.IsNullOrEmpty(colorString) || colorString[0] != '#' || (colorString.Length != 7 && colorString.Length != 9))
                throw new ArgumentException("Unknown color: " + colorString);
            var value = uint.Parse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (colorString.Length == 7)
                value |= 0xFF000000;
            return new Color(unchecked((int)value));
        }

        public override string ToString() => "#" + ((uint)_argb).ToString("X8");
    }

    /// <summary>A font: the file it was made from (under the app's assets), or the default.</summary>
    public partial class Typeface : Java.Lang.Object
    {
        private Typeface(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public static Typeface Default { get; } = new Typeface(null);

        /// <summary>Throws when the asset does not exist, as Android does.</summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            var file = System.IO.Path.Combine(mgr.Root, path);
            if (!File.Exists(file))
                throw new Java.Lang.Throwable("native typeface cannot be made: " + path);
            return new Typeface(file);
        }
    }

    /// <summary>Decoded picture data: the encoded bytes are kept, nothing is decoded to pixels.</summary>
    public partial class Bitmap : Java.Lang.Object
    {
        public Bitmap(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; }
    }

    public static partial class BitmapFactory
    {
        public static Bitmap DecodeStream(Stream stream)
        {
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.Length == 0 ? null : new Bitmap(copy.ToArray());
            }
        }
    }

    public partial class Paint : Java.Lang.Object
    {
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>The app imports this namespace (MeldabexDialog) without using a type from it.</summary>
    internal static partial class NamespaceMarker
    {
    }
}
