/*
 * Draws a team's recent results as a line chart on the canvas. OnDraw first paints three
 * horizontal guide lines at the top, at 60% and at the bottom of the view, with two tinted
 * gradient bands between them, and then draws the result path over them. GetAnchor sets each
 * result's height and GetColor sets its color: Win goes to the top, Draw to 60%, and Lose or any
 * other value to the bottom. The Win color depends on IsOurTeam. Each segment of the path is
 * shortened at both ends so it stops short of the dots it joins.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Matches.Match.Items.Statistics.Items;
using Meldabex.Droid.Phone.Base;
using Meldabex.Droid.Phone.Extensions;

namespace Meldabex.Droid.Phone.Controls
{
    [Android.Runtime.Register(nameof(TeamWinningGraphicView))]
    public class TeamWinningGraphicView : BaseView<TeamFormItemViewModel>
    {
        /// <summary>
        /// Anchors are fractions of the canvas height: 0 is the top edge, 0.6 is the draw row and 1
        /// is the bottom edge.
        /// </summary>
        private readonly float TopAnchorPercent = 0;
        private readonly float Margin = Base.Extentions.SystemExtentionMethods.DpToPx(9);
        private readonly float CenterAnchorPercent = 0.6f;
        private readonly float BottomAnchorPercent = 1;
        private readonly float LineWidth = Base.Extentions.SystemExtentionMethods.DpToPx(2);
        /// <summary>
        /// Diameter of the clear zone around each point. It insets the top and bottom rows from the
        /// edges and sets how far each segment is shortened.
        /// </summary>
        private readonly float InvisibleCircleSize = Base.Extentions.SystemExtentionMethods.DpToPx(10);
        /// <summary>
        /// Diameter of the drawn dot, which is smaller than the clear zone, so a gap stays between
        /// a dot and its segments.
        /// </summary>
        private readonly float VisibleCircleSize = Base.Extentions.SystemExtentionMethods.DpToPx(6);

        private readonly Android.Graphics.Color TopOurTeamColor = Android.Graphics.Color.ParseColor("#009EE1");
        private readonly Android.Graphics.Color TopAnotherTeamColor = Android.Graphics.Color.ParseColor("#219653");
        private readonly Android.Graphics.Color CenterColor = Android.Graphics.Color.ParseColor("#E9B63E");
        private readonly Android.Graphics.Color BottomColor = Android.Graphics.Color.ParseColor("#EE6B66");
        /// <summary>
        /// Set in Initialize and used by DrawBackground for all three guide lines.
        /// </summary>
        private Paint BackgroundLinePaint;

        public TeamWinningGraphicView(Context context) : base(context)
        {
        }

        public TeamWinningGraphicView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public TeamWinningGraphicView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs,
            defStyleAttr)
        {
        }

        public TeamWinningGraphicView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(
            context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected TeamWinningGraphicView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(
            javaReference, transfer)
        {
        }


        /// <summary>
        /// Builds the guide-line paint once, so DrawBackground does not need to allocate it on
        /// every draw.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            BackgroundLinePaint = new Paint()
            {
                StrokeCap = Paint.Cap.Butt,
                StrokeWidth = LineWidth,
                Color = Android.Graphics.Color.ParseColor("#BDBDBD").WithAlpha(0.1f),
            };
        }

        /// <summary>
        /// The background is painted first so the result path and dots land on top of the bands and
        /// guide lines.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            DrawBackground(canvas);
            DrawGraphic(canvas);
        }

        private void DrawBackground(Canvas canvas)
        {
            if (canvas == null)
                return;
            
            // The top and bottom rows are inset by half the clear zone so edge dots are not
            // clipped. For a 200px-tall canvas with a 10px zone, the rows sit at y=5, y=120 and
            // y=195.
            var topAnchor = canvas.Height * TopAnchorPercent + InvisibleCircleSize / 2;
            var centerAnchor = canvas.Height * CenterAnchorPercent;
            var bottomAnchor = canvas.Height * BottomAnchorPercent - InvisibleCircleSize / 2;
            canvas.DrawLine(0, topAnchor, canvas.Width, topAnchor, BackgroundLinePaint);
            canvas.DrawLine(0, centerAnchor, canvas.Width, centerAnchor, BackgroundLinePaint);
            canvas.DrawLine(0, bottomAnchor, canvas.Width, bottomAnchor, BackgroundLinePaint);

            var topBackgroundColor =
                Android.Graphics.Color.ParseColor(ViewModel.IsOurTeam ? "#009EE1" : "#C4C4C4");
            var bottomBackgroundColor =
                Android.Graphics.Color.ParseColor("#F30015");

            void drawGradientLine(Android.Graphics.Color[] colors, float[] positions,
                float x1, float y1, float x2, float y2)
            {
                // The shader spans y=0 to y2, not y1 to y2, so the gradient positions are
                // fractions of the distance from the canvas top to the band's lower edge.
                var background = new LinearGradient(0, 0, 0, y2,
                    colors.Select(color => color.ToArgb()).ToArray(), positions, Shader.TileMode.Clamp);
                var backgroundPaint = new Paint();
                backgroundPaint.SetShader(background);
                canvas.DrawRect(x1, y1, x2, y2, backgroundPaint);
            }

            // Upper band, from just below the top line to just above the center line, fading from
            // the tinted color to transparent. Half the line width is trimmed from each side so
            // the band does not overlap the lines.
            drawGradientLine(new Android.Graphics.Color[]
                {
                    topBackgroundColor.WithAlpha(0.2f), Android.Graphics.Color.Transparent
                },
                new float[] {0, 1},
                0, topAnchor + LineWidth / 2,
                canvas.Width, centerAnchor - LineWidth / 2);

            // Lower band. With stops 0.6 and 1 it stays transparent down to 60% of its lower
            // edge's y and then fades to red at the bottom line.
            drawGradientLine(new Android.Graphics.Color[]
                {
                    Android.Graphics.Color.Transparent, bottomBackgroundColor.WithAlpha(0.2f)
                },
                new float[] {0.6f, 1},
                0, centerAnchor + LineWidth / 2,
                canvas.Width, bottomAnchor - LineWidth / 2);
        }

        private void DrawGraphic(Canvas canvas)
        {
            void DrawCircle(Android.Graphics.Color color, float x, float y)
            {
                var circlePaint = new Paint() {AntiAlias = true, Color = color};
                canvas.DrawCircle(x, y, VisibleCircleSize / 2, circlePaint);
            }


            void DrawGradientLine(Android.Graphics.Color[] colors, float[] positions,
                float x1, float y1, float x2, float y2)
            {
                // Unlike the background helper, the shader here follows the segment's own
                // endpoints, so the color blends from one result to the next along the line.
                var linearLineGradient = new LinearGradient(x1, y1, x2, y2,
                    colors.Select(color => color.ToArgb()).ToArray(), positions, Shader.TileMode.Clamp);
                var linePaint = new Paint() {AntiAlias = true, StrokeWidth = LineWidth};
                linePaint.SetShader(linearLineGradient);

                canvas.DrawLine(x1, y1, x2, y2, linePaint);
            }

            // Horizontal step between points. With a width of 300px, 10px margins and 5 results,
            // the step is (300-20)/4 = 70, which puts the points at x = 10, 80, 150, 220 and 290.
            var itemLength = (canvas.Width - Margin * 2) / (ViewModel.LastStatistics.Length - 1);
            // Each pass draws the segment from point i-1 to point i and the dot at i-1. The last
            // point's dot is drawn only on the final pass.
            for (var i = 1; i < ViewModel.LastStatistics.Length; i++)
            {
                var previousStat = ViewModel.LastStatistics[i - 1];
                var stat = ViewModel.LastStatistics[i];
                var previousColor = GetColor(previousStat);
                var color = GetColor(stat);
                var itemX = Margin + itemLength * (i - 1);
                var itemPreviousY = canvas.Height * GetAnchor(previousStat);
                var largeX = itemX + itemLength;
                var itemY = canvas.Height * GetAnchor(stat);

                // Win and Lose points move inward by half the clear zone, so they land on the
                // inset top and bottom guide lines.
                if (stat == StatType.Win)
                    itemY += InvisibleCircleSize / 2;
                if (stat == StatType.Lose)
                    itemY -= InvisibleCircleSize / 2;
                if (previousStat == StatType.Win)
                    itemPreviousY += InvisibleCircleSize / 2;
                if (previousStat == StatType.Lose)
                    itemPreviousY -= InvisibleCircleSize / 2;

                // Keeps the untrimmed endpoints for the dots before the segment ends are moved.
                var itemSmallX = itemX;
                var itemSmallY = itemPreviousY;
                var largeY = itemY;
                // The angle from Atan2 lies in (-π, π]. Adding 2π, taking the value mod 360 in
                // degrees and converting back gives the same direction in the range [0, 2π).
                var itemXOffset = Math.Atan2(itemY - itemPreviousY, largeX - itemX);
                var itemXOffsetDegrees =
                    ((itemXOffset + 2 * Math.PI) * 180 / Math.PI % 360) * (Math.PI / 180);
                // The x trim is the horizontal part of a step of one clear-zone radius along the
                // segment. For a flat segment with a 5px radius, the line runs from x+5 to
                // x+step-5.
                var newItemX = (InvisibleCircleSize / 2) * (float) Math.Cos(itemXOffsetDegrees);
                // This value is |r·sin θ| in pixels, the vertical part of the same step.
                var itemYOffsetDegrees =
                    Math.Abs((InvisibleCircleSize / 2) * (float) Math.Sin(itemXOffsetDegrees));
                itemX = (float) (itemX + newItemX);
                largeX = (float) (largeX - newItemX);
                // The enum order of the two stats sets which way the vertical trim goes. Equal
                // stats skip both branches, which leaves a flat segment trimmed only in x.
                if (previousStat > stat)
                {
                    itemPreviousY = (float) (itemPreviousY + itemYOffsetDegrees);
                    itemY = (float) (itemY - itemYOffsetDegrees);
                }
                else if (stat > previousStat)
                {
                    itemPreviousY = (float) (itemPreviousY - itemYOffsetDegrees);
                    itemY = (float) (itemY + itemYOffsetDegrees);
                }

                DrawGradientLine(new Android.Graphics.Color[] {previousColor, color},
                    new float[] {0, 1},
                    itemX, itemPreviousY,
                    largeX, itemY);

                // The dot uses the untrimmed position and the previous result's color.
                DrawCircle(previousColor, itemSmallX, itemSmallY);
                if (i == ViewModel.LastStatistics.Length - 1)
                {
                    DrawCircle(color, largeX, largeY);
                }
            }
        }

        /// <summary>
        /// Any value other than Win or Draw falls back to the bottom row, the same as Lose.
        /// </summary>
        private float GetAnchor(StatType stat)
        {
            return stat switch
            {
                StatType.Win => TopAnchorPercent,
                StatType.Draw => CenterAnchorPercent,
                StatType.Lose => BottomAnchorPercent,
                _ => BottomAnchorPercent
            };
        }

        /// <summary>
        /// Colors follow the same mapping as GetAnchor, and unlisted values get the Lose color.
        /// </summary>
        private Android.Graphics.Color GetColor(StatType stat)
        {
            return stat switch
            {
                StatType.Win => ViewModel.IsOurTeam ? TopOurTeamColor : TopAnotherTeamColor,
                StatType.Draw => CenterColor,
                StatType.Lose => BottomColor,
                _ => BottomColor
            };
        }
    }
}
