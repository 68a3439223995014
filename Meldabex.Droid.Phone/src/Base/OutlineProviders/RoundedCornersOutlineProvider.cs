using Android.Graphics;
using Android.Views;

namespace Meldabex.Droid.Phone.Base.OutlineProviders
{
    /// <summary>
    /// Outline of the view's whole bounds with every corner rounded by the radius.
    /// </summary>
    public class RoundedCornersOutlineProvider : ViewOutlineProvider
    {
        private readonly float _radius;

        public RoundedCornersOutlineProvider(float radius)
        {
            _radius = radius;
        }

        public override void GetOutline(View view, Outline outline)
        {
            outline.SetRoundRect(0, 0, view.Width, view.Height, _radius);
        }
    }
}
