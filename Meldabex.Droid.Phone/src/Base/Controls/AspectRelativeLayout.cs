/*
 * Sizes a RelativeLayout so its height always follows its width divided by an aspect ratio taken
 * from the layout XML. The constructors that receive attributes read the ratio and refuse to build
 * the view when it is missing or zero. The constructor taking only a context reads no ratio.
 * OnMeasure then replaces whatever height the parent offered.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.IoC;

namespace Meldabex.Droid.Phone.Base.Controls
{
    public class AspectRelativeLayout : RelativeLayout
    {
        protected float _aspectRatio;

        public AspectRelativeLayout(Context context) : base(context)
        {
            Initialize();
        }

        public AspectRelativeLayout(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();

            SetupDownScale(attrs);
        }

        public AspectRelativeLayout(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();

            SetupDownScale(attrs);
        }

        void SetupDownScale(IAttributeSet attrs)
        {
            // Index 0 is the first attribute of the AspectRelativeLayout styleable, and 0 is the
            // default when it is absent, which the check below turns into an exception.
            var arr = this.Context.ObtainStyledAttributes(attrs, Resource.Styleable.AspectRelativeLayout);

            if (arr != null)
                _aspectRatio = arr.GetFloat(0, 0);

            if (_aspectRatio == 0)
            {
                throw new System.Exception("AspectRelativeLayout: Необходимо задать параметр app:aspect (соотношение сторон)");
            }
        }


        void Initialize()
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // The incoming height spec is discarded. For example, a width of 300 px with a ratio
            // of 1.5 gives an exact height of 200 px, and the cast truncates any fraction.
            heightMeasureSpec = MeasureSpec.MakeMeasureSpec((int)(MeasureSpec.GetSize(widthMeasureSpec) / _aspectRatio), MeasureSpecMode.Exactly);

            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }
    }
}
