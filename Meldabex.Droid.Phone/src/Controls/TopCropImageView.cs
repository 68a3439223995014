/*
 * Scales the image so it covers the whole view, keeping its aspect ratio, centering it
 * horizontally and pinning its top edge to the view's top, so any overflow is cut from the sides
 * or the bottom. The transform is rebuilt whenever the frame size changes or a new image is set,
 * and only once the first frame has been assigned.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Meldabex.Droid.Phone.Controls
{
	[Register("Meldabex.Droid.Phone.Controls.TopCropImageView")]
	public class TopCropImageView : ImageView
	{
		/// <summary>
		/// Set by the first size-changing SetFrame; until then the image setters skip the matrix
		/// work, which layout later performs.
		/// </summary>
		private bool _hasFrame;

		/// <summary>
		/// One matrix is reused and rebuilt from scratch on every recalculation.
		/// </summary>
		private readonly Matrix _matrix = new Matrix();

		protected TopCropImageView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
		
		public TopCropImageView(Context context) : base(context)
		{
		}

		public TopCropImageView(Context context, IAttributeSet attrs) : base(context, attrs, 0)
		{
		}

		public TopCropImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		public TopCropImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		protected override bool SetFrame(int l, int t, int r, int b)
		{
			var changed = base.SetFrame(l, t, r, b);
			if (changed)
			{
				_hasFrame = true;
				SetupScaleMatrix(r - l, b - t);
			}

			return changed;
		}

		public override void SetImageDrawable(Drawable drawable)
		{
			base.SetImageDrawable(drawable);
			// A new drawable can have a different intrinsic size, so the transform is recomputed
			// against the current view size.
			SetupScaleMatrix(Width, Height);
		}

		public override void SetImageResource(int resId)
		{
			base.SetImageResource(resId);
			SetupScaleMatrix(Width, Height);
		}

		public override void SetImageURI(Android.Net.Uri uri)
		{
			base.SetImageURI(uri);
			SetupScaleMatrix(Width, Height);
		}

		private void SetupScaleMatrix(int width, int height)
		{
			if (!_hasFrame)
				return;

			var drawable = Drawable;
			if (drawable == null)
				return;

			var matrix = _matrix;
			var dwidth = drawable.IntrinsicWidth;
			var dheight = drawable.IntrinsicHeight;
			// The larger of the two ratios makes the image cover both dimensions: a 400x300 view
			// with a 200x200 image gives ratios 2 and 1.5, so the scale is 2.
			var w = (float) width / dwidth;
			var scale = System.Math.Max((float) height / dheight, w);
			// Move the image's horizontal center to x=0, scale about the origin, then shift to the
			// view's center; the vertical offset stays 0, so the top is kept. In the example, -100
			// becomes -200 and then 0, and the bottom 100 pixels are cut.
			matrix.SetTranslate(-dwidth / 2f, 0);
			matrix.PostScale(scale, scale, 0, 0);
			matrix.PostTranslate(width / 2f, 0);
			ImageMatrix = matrix;
		}
	}
}
