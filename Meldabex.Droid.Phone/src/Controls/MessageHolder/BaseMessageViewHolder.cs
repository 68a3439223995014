using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Droid.Phone.Base.Wrappers;

namespace Meldabex.Droid.Phone.Controls.MessageHolder
{
    /// <summary>
    /// Row of a message (a comment, a chat message). The message takes the screen's width inside a
    /// sideways scroll, with its action buttons beside it; ScrollToCenter brings the message back.
    /// The nickname the text mentions is a link that runs OnNicknameInTextClick.
    /// </summary>
    public abstract class BaseMessageViewHolder : MvxRecyclerViewHolder
    {
        protected TextView contentTextView;

        private HorizontalScrollView _scrollView;
        private View _leftActionsView;

        protected BaseMessageViewHolder(int screenWidth, View itemView, IMvxAndroidBindingContext bindingContext)
            : base(itemView, bindingContext)
        {
            ScreenWidth = screenWidth;
            OnInit();
        }

        /// <summary>
        /// The width the message takes; 0 (unknown) leaves the layout's width.
        /// </summary>
        protected int ScreenWidth { get; }

        /// <summary>
        /// Finds the row's views; runs once, when the holder is made.
        /// </summary>
        protected virtual void OnInit()
        {
            _scrollView = ItemView.FindViewById<HorizontalScrollView>(Resource.Id.messageScrollView);
            _leftActionsView = ItemView.FindViewById(Resource.Id.messageLeftActionsView);
            contentTextView = ItemView.FindViewById<TextView>(Resource.Id.contentTextView);

            var messageView = ItemView.FindViewById(Resource.Id.messageContentView);
            if (messageView != null && ScreenWidth > 0)
                messageView.LayoutParameters.Width = ScreenWidth;
        }

        /// <summary>
        /// Scrolls the row so that the message fills it and the action buttons are out of view.
        /// </summary>
        protected void ScrollToCenter(bool smooth)
        {
            if (_scrollView == null)
                return;

            var x = _leftActionsView?.Width ?? 0;
            if (smooth)
                _scrollView.SmoothScrollTo(x, 0);
            else
                _scrollView.ScrollTo(x, 0);
        }

        /// <summary>
        /// Shows the text; the first occurrence of the nickname in it (when there is one) becomes
        /// a link.
        /// </summary>
        protected void SetContentText(string text, string nickname)
        {
            if (contentTextView == null)
                return;

            var start = string.IsNullOrEmpty(text) || string.IsNullOrEmpty(nickname)
                ? -1
                : text.IndexOf(nickname, System.StringComparison.Ordinal);
            if (start < 0)
            {
                contentTextView.Text = text;
                return;
            }

            var spannable = new SpannableString(text);
            spannable.SetSpan(new ClickableSpanWrapper(OnNicknameInTextClick), start, start + nickname.Length, SpanTypes.ExclusiveExclusive);
            contentTextView.TextFormatted = spannable;
            contentTextView.MovementMethod = LinkMovementMethod.Instance;
        }

        /// <summary>
        /// A tap on the nickname link of the text.
        /// </summary>
        protected abstract void OnNicknameInTextClick();
    }
}
