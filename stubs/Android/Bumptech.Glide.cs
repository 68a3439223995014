// Stand-in for Glide (Bumptech.Glide and its request targets; not served here): written from this app's callers (Base/Controls/GlideLoader, Controls). Nothing is fetched: an image given as data (base64) is decoded, a URL is handed to the image view as its URI.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Bumptech.Glide.Request.Target;
using Bumptech.Glide.Request.Transition;

namespace Bumptech.Glide
{
    public partial class Glide : Java.Lang.Object
    {
        public static RequestManager With(Context context) => new RequestManager(context);
    }

    /// <summary>Starts loads for one context and cancels them.</summary>
    public partial class RequestManager : Java.Lang.Object
    {
        internal RequestManager(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public RequestBuilder Load(string model) => new RequestBuilder(false).Load(model);

        public RequestBuilder AsBitmap() => new RequestBuilder(true);

        /// <summary>Cancels the view's load and takes its image away.</summary>
        public void Clear(View view)
        {
            if (view is ImageView imageView)
                imageView.SetImageDrawable(null);
        }
    }

    /// <summary>One load: the model (a URL or base64 data) and where the result goes.</summary>
    public partial class RequestBuilder : Java.Lang.Object
    {
        private readonly bool _asBitmap;
        private string _model;

        internal RequestBuilder(bool asBitmap)
        {
            _asBitmap = asBitmap;
        }

        public RequestBuilder Load(string model)
        {
            _model = model;
            return this;
        }

        /// <summary>The image view shows the model: decoded data, or the URL as its URI.</summary>
        public void Into(ImageView view)
        {
            if (string.IsNullOrEmpty(_model))
            {
                view.SetImageDrawable(null);
                return;
            }
            var bitmap = DecodeData(_model);
            if (bitmap != null)
                view.SetImageBitmap(bitmap);
            else
                view.SetImageURI(Android.Net.Uri.Parse(_model));
        }

        /// <summary>The target gets the bitmap of data it asked for; a URL is not fetched here, so the target hears nothing.</summary>
        public void Into(CustomTarget target)
        {
            var bitmap = DecodeData(_model);
            if (bitmap == null)
                return;
            target.OnResourceReady(_asBitmap ? bitmap : new BitmapDrawable(null, bitmap), null);
        }

        /// <summary>The bitmap of base64 data ("data:...;base64," or bare), or null for anything else.</summary>
        internal static Bitmap DecodeData(string model)
        {
            if (string.IsNullOrEmpty(model))
                return null;
            var data = model;
            if (data.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
            {
                var comma = data.IndexOf(',');
                if (comma < 0)
                    return null;
                data = data.Substring(comma + 1);
            }
            else if (Uri.TryCreate(data, UriKind.Absolute, out _))
            {
                return null;
            }
            var buffer = new byte[data.Length];
            if (!Convert.TryFromBase64String(data, buffer, out var length) || length == 0)
                return null;
            return BitmapFactory.DecodeByteArray(buffer, 0, length);
        }
    }
}

namespace Bumptech.Glide.Request.Transition
{
    public partial interface ITransition : Android.Runtime.IJavaObject
    {
    }
}

namespace Bumptech.Glide.Request.Target
{
    /// <summary>Where a load's result goes when it is not an image view.</summary>
    public abstract partial class CustomTarget : Java.Lang.Object
    {
        protected CustomTarget()
        {
        }

        public abstract void OnLoadCleared(Drawable placeholder);

        public abstract void OnResourceReady(Java.Lang.Object resource, ITransition transition);
    }
}
