/*
 * Shows a modal message with two tappable text buttons and a close button, all laid out from a
 * dialog layout resource. Create stores the message, button labels and tap callbacks in fields,
 * because the views exist only once OnCreate has inflated the layout; OnCreate then copies those
 * values into the views and wires the taps. The Text, label and visibility properties read and
 * write the views directly, so they work only after OnCreate, typically once Show has been called.
 * A window-insets listener keeps the content clear of the bottom system bars, and focus changes
 * are re-published through an event.
 */
using AndroidX.Core.Graphics;
using Android.OS;
using AndroidX.Core.View;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using System;
using Meldabex.Droid.Phone.Helpers;
using Meldabex.Droid.Phone.Base.Extentions;
using Android.App;

namespace Meldabex.Droid.Phone.Controls.MeldabexDialog
{
    public class MeldabexDialog : Android.App.Dialog
    {
        /// <summary>
        /// Assigned in OnCreate; null until then, so every property below depends on OnCreate
        /// having run.
        /// </summary>
        private TextView _positiveButton;
        private TextView _negativeButton;
        private TextView _textView;
        /// <summary>
        /// Either callback may be null, in which case tapping that button does nothing.
        /// </summary>
        private Action _onPositiveButtonTap;
        private Action _onNegativeButtonTap;
        /// <summary>
        /// Holds values given to Create until OnCreate can apply them to the views.
        /// </summary>
        private string _text;
        private string _textPositiveButton;
        private string _textNegativeButton;

        /// <summary>
        /// Without a themeResId the dialog uses the context's default dialog theme; with one, that
        /// style resource is passed to the base constructor.
        /// </summary>
        public static MeldabexDialog Create(string text, string textPositiveButton, string textNegativeButton, Action onPositiveButtonTap, Action onNegativeButtonTap, Context context, int? themeResId = null)
        {
            var dialog = themeResId.HasValue ? new MeldabexDialog(context, themeResId.Value) : new MeldabexDialog(context);
            dialog._onPositiveButtonTap = onPositiveButtonTap;
            dialog._onNegativeButtonTap = onNegativeButtonTap;
            dialog._text = text;
            dialog._textPositiveButton = textPositiveButton;
            dialog._textNegativeButton = textNegativeButton;

            return dialog;
        }

        /// <summary>
        /// These go straight to the views, so using them before OnCreate throws a
        /// NullReferenceException.
        /// </summary>
        public string Text { get { return _textView.Text; } set { _textView.Text = value; } }
        public string TextPositiveButton { get { return _positiveButton.Text; } set { _positiveButton.Text = value; } }
        public string TextNegativeButton { get { return _negativeButton.Text; } set { _negativeButton.Text = value; } }

        public ViewStates VisibilityPositiveButton { get { return _positiveButton.Visibility; } set { _positiveButton.Visibility = value; } }
        public ViewStates VisibilityNegativeButton { get { return _negativeButton.Visibility; } set { _negativeButton.Visibility = value; } }

        /// <summary>
        /// The constructors are protected, so outside code builds instances through Create, which
        /// fills in the fields OnCreate needs.
        /// </summary>
        protected MeldabexDialog(Context context) : base(context)
        {
        }

        protected MeldabexDialog(Context context, int themeResId) : base(context, themeResId)
        {
        }

        protected MeldabexDialog(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected MeldabexDialog(Context context, bool cancelable, EventHandler cancelHandler) : base(context, cancelable, cancelHandler)
        {
        }

        protected MeldabexDialog(Context context, bool cancelable, IDialogInterfaceOnCancelListener cancelListener) : base(context, cancelable, cancelListener)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.meldabex_dialog);

            // The close button only dismisses and invokes neither tap callback.
            var closeButton = FindViewById(Resource.Id.meldabex_dialog_close_button);
            closeButton.Click += CloseButtonClick;

            // The listener sits on the decor view so it receives the window's insets before any
            // child does.
            ViewCompat.SetOnApplyWindowInsetsListener(Window.DecorView, new MeldabexDialogWindowInsetsListener(FindViewById<View>(Resource.Id.meldabex_dialog_container), FindViewById<View>(Resource.Id.meldabex_dialog_content)));

            _positiveButton = FindViewById<TextView>(Resource.Id.meldabex_dialog_positive_button);
            _negativeButton = FindViewById<TextView>(Resource.Id.meldabex_dialog_negative_button);
            _textView = FindViewById<TextView>(Resource.Id.meldabex_dialog_message);

            // Neither button dismisses the dialog; closing it is left to the supplied callback.
            _positiveButton.Click += (_, _) => { _onPositiveButtonTap?.Invoke(); };
            _positiveButton.Typeface = FontHelper.Futura();
            _positiveButton.Text = _textPositiveButton;
            _negativeButton.Click += (_, _) => { _onNegativeButtonTap?.Invoke(); };
            _negativeButton.Typeface = FontHelper.Futura();
            _negativeButton.Text = _textNegativeButton;
            _textView.Text = _text;
            _textView.Typeface = FontHelper.Futura();
        }
        
        private class MeldabexDialogWindowInsetsListener : Java.Lang.Object, IOnApplyWindowInsetsListener
        {
            private View Container { get; set; }
            private View Content { get; set; }
            
            public MeldabexDialogWindowInsetsListener(View container, View content)
            {
                Container = container;
                Content = content;
            }
            
            /// <summary>
            /// With a 48px bottom system-bar inset, the container height becomes the pixel value of
            /// 325dp plus 48, and the content gets 48px of bottom padding, so its visible area
            /// keeps the 325dp height above the bars.
            /// </summary>
            public WindowInsetsCompat OnApplyWindowInsets(View v, WindowInsetsCompat insets)
            {
                var bottomInset = insets.GetInsets(WindowInsetsCompat.Type.SystemBars()).Bottom;

                var contentHeight = 325.DpToPx();
                var contentHeightLayoutParameters = Container.LayoutParameters;
                contentHeightLayoutParameters.Height = contentHeight + bottomInset;
                
                Content.SetPadding(0, 0, 0, bottomInset);

                // Returning Consumed stops the insets from being passed on to child views, so they
                // are not applied a second time.
                return WindowInsetsCompat.Consumed;
            }
        }
        
        public event Action<bool> OnWindowFocusChangedEvent;
        
        private void CloseButtonClick(Object sender, EventArgs ev)
        {
            Dismiss();
        }
        
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            // Subscribers are notified before the base handling runs.
            OnWindowFocusChangedEvent?.Invoke(hasFocus);

            base.OnWindowFocusChanged(hasFocus);
        }
    }
}
