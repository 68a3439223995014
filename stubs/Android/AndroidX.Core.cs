// Stand-in for AndroidX.Core (AndroidX.Core.App, .Content, .Content.Res, .Graphics, .View) and AndroidX.CoordinatorLayout (not served here): written from this app's callers.
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Core.App
{
    public static partial class NotificationCompat
    {
        public const int PriorityMax = 2;

        public abstract partial class Style : Java.Lang.Object
        {
            internal abstract void Apply(Notification notification);
        }

        /// <summary>Long text shown when the notification is expanded.</summary>
        public partial class BigTextStyle : Style
        {
            public string Text { get; private set; }

            public string BigContentTitle { get; private set; }

            public BigTextStyle BigText(string cs)
            {
                Text = cs;
                return this;
            }

            public BigTextStyle SetBigContentTitle(string title)
            {
                BigContentTitle = title;
                return this;
            }

            /// <summary>
            /// The body is empty, so the text and title given to this style never reach the
            /// Notification. In AndroidX, they are shown when the notification is expanded.
            /// </summary>
            internal override void Apply(Notification notification)
            {
            }
        }

        /// <summary>A picture shown when the notification is expanded.</summary>
        public partial class BigPictureStyle : Style
        {
            public Bitmap Picture { get; private set; }

            public string SummaryText { get; private set; }

            public BigPictureStyle BigPicture(Bitmap b)
            {
                Picture = b;
                return this;
            }

            public BigPictureStyle SetSummaryText(string cs)
            {
                SummaryText = cs;
                return this;
            }

            /// <summary>
            /// The body is empty, so the picture and summary never reach the Notification. In
            /// AndroidX, they are shown when the notification is expanded.
            /// </summary>
            internal override void Apply(Notification notification)
            {
            }
        }

        /// <summary>Collects what a notification shows; Build makes the Notification.</summary>
        public partial class Builder : Java.Lang.Object
        {
            private readonly Notification _notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder(Context context, string channelId)
            {
                _notification.ChannelId = channelId;
            }

            public bool AutoCancel { get; private set; }

            public int SmallIcon { get; private set; }

            public int Priority { get; private set; }

            public int Color { get; private set; }

            public int Defaults { get; private set; }

            public Android.Net.Uri Sound { get; private set; }

            public long[] Vibrate { get; private set; }

            public Style Style { get; private set; }

            public Builder SetAutoCancel(bool autoCancel) { AutoCancel = autoCancel; return this; }

            public Builder SetContentIntent(PendingIntent intent) { _notification.ContentIntent = intent; return this; }

            public Builder SetContentTitle(string title) { _notification.Title = title; return this; }

            public Builder SetContentText(string text) { _notification.Text = text; return this; }

            public Builder SetSmallIcon(int icon) { SmallIcon = icon; return this; }

            public Builder SetChannelId(string channelId) { _notification.ChannelId = channelId; return this; }

            public Builder SetPriority(int pri) { Priority = pri; return this; }

            public Builder SetColor(int argb) { Color = argb; return this; }

            public Builder SetStyle(Style style) { Style = style; return this; }

            public Builder SetDefaults(int defaults) { Defaults = defaults; return this; }

            public Builder SetSound(Android.Net.Uri sound) { Sound = sound; return this; }

            public Builder SetVibrate(long[] pattern) { Vibrate = pattern; return this; }

            /// <summary>
            /// Every call returns the same Notification instance. SmallIcon, Priority, Color,
            /// Defaults, Sound and Vibrate stay on the builder and are never copied onto that
            /// instance. AndroidX builds a new Notification on each call, carrying all of them.
            /// </summary>
            public Notification Build()
            {
                if (AutoCancel)
                    _notification.Flags |= NotificationFlags.AutoCancel;
                Style?.Apply(_notification);
                return _notification;
            }
        }
    }

    public partial class NotificationManagerCompat : Java.Lang.Object
    {
        private readonly NotificationManager _manager;

        private NotificationManagerCompat(NotificationManager manager)
        {
            _manager = manager;
        }

        public static NotificationManagerCompat From(Context context)
            => new NotificationManagerCompat((NotificationManager)context.GetSystemService(Context.NotificationService));

        public bool AreNotificationsEnabled() => _manager?.AreNotificationsEnabled ?? false;
    }
}

namespace AndroidX.Core.Content
{
    /// <summary>The app imports this namespace (CommonFragment, SystemExtentionMethods) without using a type from it.</summary>
    internal static partial class NamespaceMarker
    {
    }
}

namespace AndroidX.Core.Content.Res
{
    /// <summary>The app imports this namespace (CommonFragment, SystemExtentionMethods) without using a type from it.</summary>
    internal static partial class NamespaceMarker
    {
    }
}

namespace AndroidX.Core.Graphics
{
    public partial class Insets : Java.Lang.Object
    {
        public Insets(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public static Insets None { get; } = new Insets(0, 0, 0, 0);

        public int Left { get; }

        public int Top { get; }

        public int Right { get; }

        public int Bottom { get; }
    }
}

namespace AndroidX.Core.View
{
    public partial interface IOnApplyWindowInsetsListener : IJavaObject
    {
        WindowInsetsCompat OnApplyWindowInsets(Android.Views.View v, WindowInsetsCompat insets);
    }

    /// <summary>The space system bars take from a window; here there are none (all zero).</summary>
    public partial class WindowInsetsCompat : Java.Lang.Object
    {
        public static WindowInsetsCompat Consumed { get; } = new WindowInsetsCompat();

        public AndroidX.Core.Graphics.Insets GetInsets(int typeMask) => AndroidX.Core.Graphics.Insets.None;

        public static partial class Type
        {
            public static int SystemBars() => 7;
        }
    }

    public static partial class ViewCompat
    {
        /// <summary>The listener gets the window's insets at once (no system bars here) and again on no later change.</summary>
        public static void SetOnApplyWindowInsetsListener(Android.Views.View v, IOnApplyWindowInsetsListener listener)
        {
            // The listener is called synchronously during this call, and whatever it returns is
            // discarded. AndroidX calls it when insets are dispatched to the view and uses the
            // result.
            listener?.OnApplyWindowInsets(v, new WindowInsetsCompat());
        }
    }
}

namespace AndroidX.CoordinatorLayout.Widget
{
    /// <summary>The app imports this namespace (VotePlayerFragment) without using a type from it.</summary>
    internal static partial class NamespaceMarker
    {
    }
}
