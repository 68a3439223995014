/*
 * Draws a circular progress ring as a custom Android view: a thick grey background circle, then a
 * thin coloured arc on top whose sweep follows Percent. Setting Percent or LineColor stores the
 * value and calls Invalidate, so the next OnDraw repaints both layers from the current state.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Meldabex.Droid.Phone.Base.Extentions;
using Console = System.Console;

namespace Meldabex.Droid.Phone.Controls
{
    [Android.Runtime.Register("CircleProgressView")]
    public class CircleProgressView : Android.Views.View
    {
        private readonly float startPoint;

        private float percent;
        /// <summary>
        /// Read as a 0–100 scale: each unit adds 3.6 degrees of sweep, so 25 draws a quarter ring.
        /// </summary>
        public float Percent
        {
            get => percent;
            set
            {
                percent = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Write-only; the colour starts Transparent, so the arc stays invisible until a colour is
        /// set.
        /// </summary>
        public Color LineColor
        {
            set
            {
                lineColor = value;
                Invalidate();
            }
        }

        private readonly float bottomLineWidth = SystemExtentionMethods.DpToPx(10);
        private readonly float lineWidth = SystemExtentionMethods.DpToPx(2);
        private readonly Color bottomLineColor = Color.ParseColor("#404351");
        private Color lineColor = Color.Transparent;

        protected CircleProgressView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) :
            base(javaReference, transfer)
        {
        }

        public CircleProgressView(Context context) : base(context)
        {
        }

        public CircleProgressView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CircleProgressView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs,
            defStyleAttr)
        {
        }

        public CircleProgressView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) :
            base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            DrawLines(canvas);
        }

        private void DrawLines(Canvas canvas)
        {
            // The radius uses only the canvas width, while the centre uses both dimensions.
            var center = new Point(canvas.Width / 2, canvas.Height / 2);
            var radius = canvas.Width / 2;
            Paint paint = new Paint
            {
                AntiAlias = true,
                StrokeWidth = bottomLineWidth,
                Color = bottomLineColor
            };
            paint.SetStyle(Paint.Style.Stroke);
            canvas.DrawCircle(center.X, center.Y, radius - bottomLineWidth / 2 - lineWidth / 2, paint);
            paint.Color = lineColor;

            paint.StrokeWidth = lineWidth;
            paint.StrokeCap = Paint.Cap.Round;

            // In Android's clockwise angles, 270 is twelve o'clock, so progress grows clockwise
            // from the top.
            const float scaleStartY = 270f;
            float scaleSweepAngle = 360f * (percent / 100f);
            // The oval is inset by half the line width so the stroke stays inside the canvas.
            // Passing false for useCenter draws an open arc rather than a wedge.
            canvas.DrawArc(lineWidth / 2, lineWidth / 2, canvas.Width - lineWidth / 2, canvas.Height - lineWidth / 2,
                scaleStartY, scaleSweepAngle, false, paint);
        }
    }
}
