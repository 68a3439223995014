/*
 * WithAlpha copies a color and replaces its alpha with 255 times the given fraction, truncated;
 * 0.5 gives 127. ToColor looks up a color resource through the application context.
 */
using Android.App;
using Android.Graphics;
using AndroidX.Core.Content;

namespace Meldabex.Droid.Phone.Extensions
{
    public static class ColorExtensions
    {
        public static Color WithAlpha(this Color color, float alpha)
        {
            return new Color((int)color)
            {
                A = (byte)(255 * alpha)
            };
        }

        public static Color ToColor(this int resourceId)
        {
            return Application.Context.Resources.GetColor(resourceId);
        }
    }
}
