/*
 * Passes a Glide load result to a callback. When the loaded resource is a Bitmap, it goes to the
 * delegate given at construction; any other resource type, or a cleared load, causes no call.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Bumptech.Glide.Request.Target;
using Bumptech.Glide.Request.Transition;

namespace Meldabex.Droid.Phone.Base.Controls.GlideLoader
{
    public class GlideBitmapTarget : CustomTarget
    {
        private readonly Action<Bitmap> _bitmapLoaded;

        public GlideBitmapTarget(Action<Bitmap> bitmapLoaded)
        {
            _bitmapLoaded = bitmapLoaded;
        }

        public override void OnLoadCleared(Drawable p0)
        {
        }

        public override void OnResourceReady(Java.Lang.Object resource, ITransition transition)
        {
            var image = resource as Bitmap;
            if (image != null)
            {
                // The null-conditional call makes a null delegate a no-op rather than an error.
                _bitmapLoaded?.Invoke(image);
            }
        }
    }
}
