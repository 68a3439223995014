// Stand-in for more of Android.Views (a view's click listener; not served here): written from this app's callers (Adapters).
using System;

namespace Android.Views
{
    public partial class View
    {
        private IOnClickListener _clickListener;

        /// <summary>The listener is told of each tap (PerformClick); a new listener replaces the last one.</summary>
        public void SetOnClickListener(IOnClickListener l)
        {
            if (_clickListener != null)
                Click -= OnClickListenerClick;
            _clickListener = l;
            if (_clickListener != null)
                Click += OnClickListenerClick;
        }

        private void OnClickListenerClick(object sender, EventArgs e) => _clickListener?.OnClick(this);
    }
}
