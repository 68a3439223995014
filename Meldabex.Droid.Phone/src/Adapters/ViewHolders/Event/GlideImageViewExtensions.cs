namespace Meldabex.Droid.Phone.Base.Controls.GlideLoader
{
    public static class GlideImageViewExtensions
    {
        /// <summary>
        /// Loads the image (a web address or a Base64 image) into the view, shown at the given size
        /// in pixels.
        /// </summary>
        public static void SetImageUrl(this GlideImageView imageView, string url, (int Width, int Height) size)
        {
            var layoutParameters = imageView.LayoutParameters;
            layoutParameters.Width = size.Width;
            layoutParameters.Height = size.Height;
            imageView.LayoutParameters = layoutParameters;
            imageView.ImageUrl = url;
        }
    }
}
