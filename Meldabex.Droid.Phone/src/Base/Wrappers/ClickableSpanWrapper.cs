using System;
using Android.Text;
using Android.Text.Style;
using Android.Views;

namespace Meldabex.Droid.Phone.Base.Wrappers
{
    /// <summary>
    /// A tappable part of a text that runs the given action. ShowUnderline says whether it is
    /// underlined, as links are by default.
    /// </summary>
    public class ClickableSpanWrapper : ClickableSpan
    {
        private readonly Action _onClick;

        public ClickableSpanWrapper(Action onClick)
        {
            _onClick = onClick;
        }

        public bool ShowUnderline { get; set; } = true;

        public override void OnClick(View widget)
        {
            _onClick?.Invoke();
        }

        public override void UpdateDrawState(TextPaint ds)
        {
            base.UpdateDrawState(ds);
            ds.UnderlineText = ShowUnderline;
        }
    }
}
