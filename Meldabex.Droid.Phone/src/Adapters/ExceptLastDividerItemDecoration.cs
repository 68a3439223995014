/*
 * Draws a divider under each visible RecyclerView child except the last one. OnDraw uses the
 * drawable that was stored through the Drawable property.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Meldabex.Droid.Phone.Base.Extentions;

namespace Meldabex.Droid.Phone.Adapters
{
    public class ExceptLastDividerItemDecoration : DividerItemDecoration
    {
        private Drawable drawable;

        protected ExceptLastDividerItemDecoration(IntPtr javaReference, JniHandleOwnership transfer) 
            : base(javaReference, transfer)
        {
        }

        public ExceptLastDividerItemDecoration(Context context, int orientation) : base(context, orientation)
        {
        }

        public override Drawable Drawable
        {
	        get => base.Drawable;
	        // The value goes to both the base decoration and the private field. OnDraw reads only
	        // the field, so a drawable has to be set through this property before any drawing
	        // happens.
	        set => drawable = base.Drawable = value;
        }

        public override void OnDraw(Canvas c, RecyclerView parent, RecyclerView.State state)
        {
            var left = parent.PaddingLeft;
            var right = parent.Width - parent.PaddingRight;
            var childCount = parent.ChildCount;
            // The loop stops at childCount - 2, so the last visible child gets no divider. With 3
            // children, dividers go under children 0 and 1; with 0 or 1 child, nothing is drawn.
            for (int i = 0; i <= childCount-2; i++)
            {
	            View child = parent.GetChildAt(i);
	            var p = (RecyclerView.LayoutParams)child.LayoutParameters;
	            // Each strip starts just below the child's bottom margin, is DpToPx(1) tall, and
	            // spans the parent's width inside its padding.
	            var top = child.Bottom + p.BottomMargin;
	            var bottom = top + SystemExtentionMethods.DpToPx(1);
	            drawable.Bounds = new Rect(left, top, right, bottom);
	            drawable.Draw(c);
            }
        }
    }
}
