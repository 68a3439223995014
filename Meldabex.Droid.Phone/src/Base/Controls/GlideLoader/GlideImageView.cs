using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Bumptech.Glide;

namespace Meldabex.Droid.Phone.Base.Controls.GlideLoader
{
    /// <summary>
    /// Image view loaded through Glide from ImageUrl, which takes either a web address or a Base64
    /// image (bound from the view models' *Base64 properties). Null or empty clears the image.
    /// </summary>
    public class GlideImageView : ImageView
    {
        private string _imageUrl;

        public GlideImageView(Context context) : base(context)
        {
        }

        public GlideImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public GlideImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected GlideImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public string ImageUrl
        {
            get => _imageUrl;
            set
            {
                _imageUrl = value;

                if (string.IsNullOrEmpty(value))
                {
                    Glide.With(Context).Clear(this);
                    return;
                }

                Glide.With(Context).Load(value).Into(this);
            }
        }
    }
}
