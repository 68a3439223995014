// Stand-in for Android.Widget.CompoundButton and AndroidX.AppCompat.Widget.SwitchCompat of Xamarin.Android (not served here): written from this app's callers.
using System;
using Android.Content;

namespace Android.Widget
{
    /// <summary>A button with a checked state; a change of it is reported through CheckedChange.</summary>
    public partial class CompoundButton : Button
    {
        private bool _checked;

        public CompoundButton(Context context) : base(context)
        {
        }

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value)
                    return;
                _checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>The user's tap: flips the checked state.</summary>
        public void Toggle() => Checked = !Checked;

        public partial class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public partial class SwitchCompat : Android.Widget.CompoundButton
    {
        public SwitchCompat(Context context) : base(context)
        {
        }
    }
}
