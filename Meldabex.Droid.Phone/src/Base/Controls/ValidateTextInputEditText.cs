/*
 * A Material text input whose background is tinted by state. It uses the crimson color resource
 * while Valid is false; otherwise it uses the button color when focused and the gray icon color
 * when not. The three colors are resolved once in Initialize, which every constructor calls.
 * Setting Valid invalidates the view so the next Draw reapplies the tint, and exceptions during
 * drawing go to App Center Crashes instead of being thrown.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using AndroidX.Core.Content;
using Google.Android.Material.TextField;
using Microsoft.AppCenter.Crashes;

namespace Meldabex.Droid.Phone.Base.Controls
{
    /// <summary>
    ///     Поле ввода, которое перекрашивается в зависимости от того, валидно ли оно.
    /// </summary>
    public class ValidateTextInputEditText : TextInputEditText
    {
        private Color _errorColor;
        private Color _normalColor;
        private Color _activeColor;

        /// <summary>
        /// Initialize sets this to true, so a new field starts with the normal or active tint until
        /// it is marked invalid.
        /// </summary>
        private bool _valid;

        public bool Valid
        {
            get => _valid;
            set
            {
                _valid = value;
                // The tint is applied only inside Draw, so a redraw is requested to make the new
                // state visible.
                Invalidate();
            }
        }

        public ValidateTextInputEditText(Context context) : base(context)
        {
            Initialize();
        }

        public ValidateTextInputEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public ValidateTextInputEditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Valid is set before the colors are loaded. That is safe here because Invalidate only
            // schedules a later draw.
            Valid = true;
            _errorColor = new Color(ContextCompat.GetColor(Context, Resource.Color.colorCrimson));
            _normalColor = new Color(ContextCompat.GetColor(Context, Resource.Color.colorIconGray));
            _activeColor = new Color(ContextCompat.GetColor(Context, Resource.Color.colorButton));
        }

        public override void Draw(Canvas canvas)
        {
            try
            {
                base.Draw(canvas);
                Drawable mDrawable = Background;
                if (mDrawable != null)
                {
                    // Invalid takes priority over focus. Valid and focused gives the active color,
                    // valid and unfocused gives the normal color. SrcAtop colors only the
                    // drawable's existing pixels and keeps its transparency.
                    mDrawable.SetColorFilter(Valid ? IsFocused ? _activeColor : _normalColor : _errorColor, PorterDuff.Mode.SrcAtop);
                    Background = mDrawable;
                }
            }
            catch (System.Exception ex)
            {
                // Reporting the error here, instead of rethrowing it, stops a drawing failure from
                // ending the app.
                Crashes.TrackError(ex);
            }
        }
    }
}
