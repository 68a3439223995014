// Stand-in for the Java bindings of Xamarin.Android (Java.Lang, Java.Util, Java.Net, Java.Interop; not served here): written from this app's callers.
using System;
using System.IO;
using System.Net.Http;
using Android.Runtime;

namespace Java.Lang
{
    /// <summary>Base of every bound Java object; here a plain .NET object.</summary>
    public partial class Object : IJavaObject, IDisposable
    {
        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        public virtual void Dispose()
        {
        }
    }

    public partial class Boolean : Object
    {
        public Boolean(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }

    public partial class Thread : Object
    {
    }

    /// <summary>Java's exception root; on .NET an ordinary exception.</summary>
    public partial class Throwable : System.Exception
    {
        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }
    }
}

namespace Java.Util
{
    /// <summary>A point in time; Time is milliseconds since 1970 (UTC).</summary>
    public partial class Date : Java.Lang.Object
    {
        public Date()
        {
            Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public long Time { get; set; }
    }
}

namespace Java.Net
{
    public partial class URL : Java.Lang.Object
    {
        private readonly string _spec;

        public URL(string spec)
        {
            _spec = new Uri(spec, UriKind.Absolute).ToString();
        }

        public URLConnection OpenConnection() => new HttpURLConnection(_spec);
    }

    public partial class URLConnection : Java.Lang.Object
    {
        protected URLConnection(string url)
        {
            Url = url;
        }

        protected string Url { get; }

        public bool DoInput { get; set; } = true;

        public Stream InputStream { get; protected set; }

        public virtual void Connect()
        {
        }
    }

    /// <summary>Connect downloads the whole body (GET), which InputStream then reads.</summary>
    public partial class HttpURLConnection : URLConnection
    {
        private static readonly HttpClient _client = new HttpClient();

        public HttpURLConnection(string url) : base(url)
        {
        }

        public override void Connect()
        {
            var bytes = _client.GetByteArrayAsync(Url).GetAwaiter().GetResult();
            InputStream = DoInput ? new MemoryStream(bytes) : null;
        }

        public override void Dispose()
        {
            InputStream?.Dispose();
        }
    }
}

namespace Java.Interop
{
    /// <summary>The app imports this namespace (FacebookService) without using a type from it.</summary>
    internal static partial class NamespaceMarker
    {
    }
}
