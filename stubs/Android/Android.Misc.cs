// Stand-in for more of Xamarin.Android (Android.Webkit web view settings and chrome client, Android.Util.Patterns, Java.Util.Regex, dialogs' dismiss listeners and AlertDialog, fragment attach/start/stop/detach, Java objects' Dispose(bool)), not served here: written from this app's callers (Base, Controls, Helpers, Listeners).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using DeviceServices;

namespace Java.Lang
{
    public partial class Object
    {
        /// <summary>Releases what the object holds; disposing is false when a finalizer calls it.</summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>A .NET string as a Java string object.</summary>
        public static implicit operator Object(string value) => value == null ? null : new String(value);
    }
}

namespace Java.Util.Regex
{
    /// <summary>A regular expression, as java.util.regex compiles it.</summary>
    public partial class Pattern : Java.Lang.Object
    {
        private readonly System.Text.RegularExpressions.Regex _regex;

        private Pattern(string regex)
        {
            _regex = new System.Text.RegularExpressions.Regex(regex, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
        }

        public static Pattern Compile(string regex) => new Pattern(regex);

        public Matcher Matcher(string input) => new Matcher(_regex, input);
    }

    public partial class Matcher : Java.Lang.Object
    {
        private readonly System.Text.RegularExpressions.Regex _regex;
        private readonly string _input;

        internal Matcher(System.Text.RegularExpressions.Regex regex, string input)
        {
            _regex = regex;
            _input = input ?? string.Empty;
        }

        /// <summary>True when the whole input matches.</summary>
        public bool Matches()
        {
            var match = new System.Text.RegularExpressions.Regex("^(?:" + _regex + ")$", _regex.Options).Match(_input);
            return match.Success;
        }

        public bool Find() => _regex.IsMatch(_input);
    }
}

namespace Android.Util
{
    public static partial class Patterns
    {
        /// <summary>A web address: an optional http/https/rtsp scheme, a host (name or IPv4), an optional port, path, query and fragment.</summary>
        public static Java.Util.Regex.Pattern WebUrl { get; } = Java.Util.Regex.Pattern.Compile(
            @"((?:(?:http|https|rtsp)://(?:[a-z0-9$\-_.+!*'(),;?&=]|%[0-9a-f]{2}){1,64}(?::(?:[a-z0-9$\-_.+!*'(),;?&=]|%[0-9a-f]{2}){1,25})?@)?|(?:(?:http|https|rtsp)://))?"
            + @"(?:(?:[a-z0-9\u00a0-\uffff](?:[a-z0-9\u00a0-\uffff\-]{0,61}[a-z0-9\u00a0-\uffff])?\.)+[a-z\u00a0-\uffff]{2,63}|(?:\d{1,3}\.){3}\d{1,3}|localhost)"
            + @"(?::\d{1,5})?"
            + @"(?:[/?#](?:[^\s]*))?");
    }
}

namespace Android.Views
{
    public partial class ViewGroup
    {
        /// <summary>Raised when a child joins the group.</summary>
        public event EventHandler<ChildViewAddedEventArgs> ChildViewAdded;

        internal void OnChildViewAdded(View child) => ChildViewAdded?.Invoke(this, new ChildViewAddedEventArgs(this, child));

        public void AddView(View child, LayoutParams @params)
        {
            child.LayoutParameters = @params;
            AddView(child);
        }

        /// <summary>This group or the first descendant whose Tag equals the tag (Java strings by their text).</summary>
        public View FindViewWithTag(Java.Lang.Object tag)
        {
            if (TagEquals(Tag, tag))
                return this;
            for (var i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                if (child is ViewGroup group)
                {
                    var found = group.FindViewWithTag(tag);
                    if (found != null)
                        return found;
                }
                else if (TagEquals(child.Tag, tag))
                {
                    return child;
                }
            }
            return null;
        }

        private static bool TagEquals(Java.Lang.Object a, Java.Lang.Object b)
            => Equals(a, b) || (a is Java.Lang.String && b is Java.Lang.String && a.ToString() == b.ToString());

        public partial class ChildViewAddedEventArgs : EventArgs
        {
            public ChildViewAddedEventArgs(View parent, View child)
            {
                Parent = parent;
                Child = child;
            }

            public View Parent { get; }

            public View Child { get; }
        }
    }
}

namespace Android.Webkit
{
    /// <summary>A web view's settings, as plain state.</summary>
    public partial class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }

        public bool MediaPlaybackRequiresUserGesture { get; set; } = true;

        public bool UseWideViewPort { get; set; }

        public bool DomStorageEnabled { get; set; }
    }

    /// <summary>Told by a web view about its page's title, progress, full-screen video and the like; the base does nothing.</summary>
    public partial class WebChromeClient : Java.Lang.Object
    {
    }

    public partial class WebView
    {
        public WebView(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public WebView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        protected WebView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public WebChromeClient WebChromeClient { get; private set; }

        public void SetWebChromeClient(WebChromeClient client) => WebChromeClient = client;

        /// <summary>Shows the data as a page whose address is baseUrl (nothing is fetched); the client is told it started and finished.</summary>
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            LoadedData = (data, mimeType, encoding);
            Url = string.IsNullOrEmpty(baseUrl) ? "about:blank" : baseUrl;
            WebViewClient?.OnPageStarted(this, Url, null);
            WebViewClient?.OnPageFinished(this, Url);
        }
    }
}

namespace Android.Content
{
    public partial interface IDialogInterfaceOnDismissListener : IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public partial class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}

namespace Android.App
{
    public partial class Dialog
    {
        private IDialogInterfaceOnDismissListener _dismissListener;

        /// <summary>Raised when the dialog is dismissed, whatever dismissed it.</summary>
        public event EventHandler DismissEvent;

        public string Title { get; private set; }

        public void SetTitle(string title) => Title = title;

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => _dismissListener = listener;

        /// <summary>Tells the dismiss listeners when a showing dialog goes.</summary>
        protected void OnDismissed()
        {
            DismissEvent?.Invoke(this, EventArgs.Empty);
            _dismissListener?.OnDismiss(this);
        }
    }

    /// <summary>
    /// A dialog with a list of single-choice items. No screen here: showing it records it (and its
    /// items) in DeviceLog; ChooseItem is the user's tap on an item.
    /// </summary>
    public partial class AlertDialog : Dialog
    {
        private string[] _items;
        private int _checkedItem;
        private EventHandler<DialogClickEventArgs> _itemClick;

        protected AlertDialog(Context context) : base(context)
        {
        }

        public IReadOnlyList<string> Items => _items;

        public int CheckedItem => _checkedItem;

        /// <summary>The user taps the item at the index.</summary>
        public void ChooseItem(int which)
        {
            _checkedItem = which;
            _itemClick?.Invoke(this, new DialogClickEventArgs(which));
        }

        public new void Show()
        {
            base.Show();
            DeviceLog.Record("dialog", (Title ?? string.Empty) + ": " + string.Join(" | ", _items ?? Array.Empty<string>()));
        }

        public partial class Builder : Java.Lang.Object
        {
            private readonly Context _context;
            private string[] _items;
            private int _checkedItem = -1;
            private EventHandler<DialogClickEventArgs> _itemClick;

            public Builder(Context context)
            {
                _context = context;
            }

            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
            {
                _items = items;
                _checkedItem = checkedItem;
                _itemClick = handler;
                return this;
            }

            public AlertDialog Create() => new AlertDialog(_context)
            {
                _items = _items,
                _checkedItem = _checkedItem,
                _itemClick = _itemClick
            };
        }
    }
}

namespace AndroidX.Fragment.App
{
    public partial class Fragment
    {
        public virtual void OnAttach(Context context)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDetach()
        {
        }
    }
}

namespace Android.Content
{
    /// <summary>The activity (package and class) that handles an intent.</summary>
    public partial class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        public string PackageName { get; }

        public string ClassName { get; }
    }

    public partial class Intent
    {
        /// <summary>
        /// Who handles the intent: the app's activity it names, or, for an action, the device
        /// (ActivityLauncher records what the app hands over to it); null when the intent names
        /// neither.
        /// </summary>
        public ComponentName ResolveActivity(Android.Content.PM.PackageManager pm)
        {
            if (Component != null)
                return new ComponentName(Android.App.Application.Context?.PackageName, Component.FullName);
            if (!string.IsNullOrEmpty(Action))
                return new ComponentName("android", Action);
            return null;
        }
    }
}

namespace Android.OS
{
    /// <summary>The main thread's message loop.</summary>
    public partial class Looper : Java.Lang.Object
    {
        private Looper()
        {
        }

        public static Looper MainLooper { get; } = new Looper();
    }

    /// <summary>Posts work to a looper's thread: here the main thread's context (Application.SynchronizationContext).</summary>
    public partial class Handler : Java.Lang.Object
    {
        public Handler(Looper looper)
        {
            Looper = looper;
        }

        public Looper Looper { get; }

        public bool Post(Action action)
        {
            Android.App.Application.SynchronizationContext.Post(_ => action(), null);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            var context = Android.App.Application.SynchronizationContext;
            System.Threading.Tasks.Task.Delay(TimeSpan.FromMilliseconds(Math.Max(0, delayMillis)))
                .ContinueWith(_ => context.Post(__ => action(), null));
            return true;
        }
    }
}
