/*
 * Styles views through their outline or background. The corner methods assign outline providers
 * built with the given radius; clipping to that outline also needs ClipToOutline, which these
 * methods do not set. Both AddBorder overloads replace the view's background with a
 * GradientDrawable that has the same radius on every corner and a stroke of the given width and
 * color. One overload fills with a solid color and the other with a linear gradient.
 */
using System.Linq;
using Android.Graphics;
using AndroidX.Core.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Meldabex.Droid.Phone.Base.OutlineProviders;

namespace Meldabex.Droid.Phone.Extensions
{
    public static class ViewExtensions
    {
        public static void SetTopRoundedCorners(this View view, float radius)
        {
            view.OutlineProvider = new TopCornersOutlineProvider(radius);
        }

        public static void SetRoundedCorners(this View view, float radius)
        {
            view.OutlineProvider = new RoundedCornersOutlineProvider(radius);
        }

        public static void AddBorder(this View view,
            float borderRadius,
            float widthBorder,
            Color borderColor,
            Color backgroundColor)
        {
            var roundRectShape = new GradientDrawable();
            roundRectShape.SetColor(backgroundColor.ToArgb());
            // The stroke width is truncated to whole pixels, so 1.8 draws a 1-pixel border.
            roundRectShape.SetStroke((int)widthBorder, borderColor);
            // GradientDrawable takes eight radii, an x,y pair for each corner in the order
            // top-left, top-right, bottom-right, bottom-left.
            roundRectShape.SetCornerRadii(new float[] { borderRadius, borderRadius, borderRadius, borderRadius, borderRadius, borderRadius, borderRadius, borderRadius });

            // From JellyBean on, the Background property is used; older APIs fall back to
            // SetBackgroundDrawable.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
            {
                view.Background = roundRectShape;
                return;
            }

            view.SetBackgroundDrawable(roundRectShape);
        }

        public static void AddBorder(this View view,
           float borderRadius,
           float widthBorder,
           Color borderColor,
           GradientDrawable.Orientation gradientDirection,
           params Color[] gradientBackgroundColors)
        {
            var roundRectShape = new GradientDrawable();
            // Each Color is packed to an ARGB int, and the colors are spread along the given
            // orientation in array order.
            roundRectShape.SetColors(gradientBackgroundColors.Select(color => color.ToArgb()).ToArray());
            roundRectShape.SetGradientType(GradientType.LinearGradient);
            roundRectShape.SetOrientation(gradientDirection);
            roundRectShape.SetStroke((int)widthBorder, borderColor);
            roundRectShape.SetCornerRadii(new float[] { borderRadius, borderRadius, borderRadius, borderRadius, borderRadius, borderRadius, borderRadius, borderRadius });

            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
            {
                view.Background = roundRectShape;
                return;
            }

            view.SetBackgroundDrawable(roundRectShape);
        }
    }
}
