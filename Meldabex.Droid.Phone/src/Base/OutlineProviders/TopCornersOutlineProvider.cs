using Android.Graphics;
using Android.Views;

namespace Meldabex.Droid.Phone.Base.OutlineProviders
{
    /// <summary>
    /// Only the top corners are rounded: the rounded rectangle runs one radius below the view's
    /// bottom edge, so its bottom corners fall outside the view and the clip leaves them square.
    /// </summary>
    public class TopCornersOutlineProvider : ViewOutlineProvider
    {
        private readonly float _radius;

        public TopCornersOutlineProvider(float radius)
        {
            _radius = radius;
        }

        public override void GetOutline(View view, Outline outline)
        {
            outline.SetRoundRect(0, 0, view.Width, (int)(view.Height + _radius), _radius);
        }
    }
}
