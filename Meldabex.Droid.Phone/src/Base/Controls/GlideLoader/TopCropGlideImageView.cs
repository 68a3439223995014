/*
 * Scales the drawable uniformly so it covers the view's padded content area, with no translation,
 * so overflow beyond the view is cut off. The matrix is rebuilt on invalidation, layout and frame
 * changes.
 */
using System.Runtime;
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Meldabex.Droid.Phone.Base.Controls.GlideLoader
{
    /// <summary>
    /// Shows Image Top aligned and cropped for Android
    /// </summary>
    public class TopCropGlideImageView : GlideImageView
    {
        private	Matrix m_Matrix;

        public TopCropGlideImageView(Context context) : base(context)
        {
            
        }

        public TopCropGlideImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            
        }

        public TopCropGlideImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs,
            defStyle)
        {
            
        }

        public override void Invalidate()
        {
            recomputeImgMatrix();
            base.Invalidate();
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
            // Runs after base layout so Width and Height hold the new bounds.
            recomputeImgMatrix();
        }

        protected override bool SetFrame(int l, int t, int r, int b)
        {
            recomputeImgMatrix();
            return base.SetFrame(l, t, r, b);
        }

        private void recomputeImgMatrix()
        {
            if ((ImageMatrix == null) || (Drawable == null))
                return;
            
            Matrix	matrix = ImageMatrix;

            float	scaleFactor;

            var viewWidth = Width - PaddingLeft - PaddingRight;
            var viewHeight = Height - PaddingTop - PaddingBottom;

            var drawableWidth = Drawable.IntrinsicWidth;
            var drawableHeight = Drawable.IntrinsicHeight;
            // scale so that the image is at least as large as the view
            if (drawableWidth * viewHeight > drawableHeight * viewWidth)
            {
                // The drawable is relatively wider than the view, so height sets the scale and the
                // right side overflows.
                scaleFactor = (float)viewHeight / (float)drawableHeight;
            }
            else
            {
                // Example: a 100x200 drawable in a 300x300 view compares 30000 with 60000, so this
                // branch gives scale 3, a 300x600 image whose lower 300 pixels are cropped.
                scaleFactor = (float)viewWidth / (float)drawableWidth;
            }
            // SetScale resets any earlier translation.
            matrix.SetScale(scaleFactor, scaleFactor);
            ImageMatrix = matrix;
        }
    }
}
