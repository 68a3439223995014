// Stand-in for Android.Widget of Xamarin.Android (not served here): written from this app's callers.
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using DeviceServices;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public partial class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public partial class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        private string _text;

        /// <summary>The text; a new text (typed or set by the code) raises TextChanged, as Android tells its text watchers.</summary>
        public string Text
        {
            get => _text;
            set
            {
                if (_text == value)
                    return;
                _text = value;
                TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(value));
            }
        }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

        public Typeface Typeface { get; set; }
    }

    public partial class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    /// <summary>A wheel of values: Value is the chosen index between MinValue and MaxValue.</summary>
    public partial class NumberPicker : ViewGroup
    {
        public NumberPicker(Context context) : base(context)
        {
        }

        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        public int Value { get; set; }

        public string[] DisplayedValues { get; private set; }

        public void SetDisplayedValues(string[] displayedValues) => DisplayedValues = displayedValues;
    }

    /// <summary>No screen here: Show records the text in DeviceLog.</summary>
    public partial class Toast : Java.Lang.Object
    {
        private readonly string _text;

        private Toast(string text)
        {
            _text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => DeviceLog.Record("toast", _text);
    }
}
