// Stand-in for Android.Views window attributes, soft input modes, focus directions and options menus of Xamarin.Android (not served here): written from this app's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Android.Views
{
    [Flags]
    public enum SoftInput
    {
        StateUnspecified = 0,
        StateUnchanged = 1,
        StateHidden = 2,
        StateAlwaysHidden = 3,
        StateVisible = 4,
        StateAlwaysVisible = 5,
        AdjustUnspecified = 0,
        AdjustResize = 16,
        AdjustPan = 32,
        AdjustNothing = 48
    }

    public enum FocusSearchDirection
    {
        Backward = 1,
        Forward = 2,
        Left = 17,
        Up = 33,
        Right = 66,
        Down = 130
    }

    /// <summary>A window's attributes; ScreenBrightness is -1 (the user's setting) until a screen overrides it.</summary>
    public partial class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent)
        {
        }

        public float ScreenBrightness { get; set; } = -1f;

        public SoftInput SoftInputMode { get; set; }

        internal WindowManagerLayoutParams Copy() => new WindowManagerLayoutParams { ScreenBrightness = ScreenBrightness, SoftInputMode = SoftInputMode, Width = Width, Height = Height };
    }

    public partial class Window
    {
        private WindowManagerLayoutParams _attributes = new WindowManagerLayoutParams();

        /// <summary>A copy of the window's attributes; setting it applies the changed copy.</summary>
        public WindowManagerLayoutParams Attributes
        {
            get => _attributes.Copy();
            set => _attributes = value.Copy();
        }

        public void SetSoftInputMode(SoftInput mode) => _attributes.SoftInputMode = mode;
    }

    public partial interface IMenu : IJavaObject
    {
        IMenuItem FindItem(int id);
    }

    public partial interface IMenuItem
    {
        int ItemId { get; }

        View ActionView { get; }

        IMenuItem SetTitle(string title);
    }

    /// <summary>
    /// Fills an options menu from a menu resource. No menu files are read here: the menu keeps
    /// the resources inflated into it and makes an item for each id the code looks up.
    /// </summary>
    public partial class MenuInflater : Java.Lang.Object
    {
        public void Inflate(int menuRes, IMenu menu) => (menu as Menu)?.InflatedMenus.Add(menuRes);
    }

    /// <summary>An options menu: the menu resources inflated into it and its items, by id.</summary>
    public partial class Menu : Java.Lang.Object, IMenu
    {
        private readonly List<MenuItem> _items = new List<MenuItem>();

        public List<int> InflatedMenus { get; } = new List<int>();

        public IReadOnlyList<IMenuItem> Items => _items;

        public IMenuItem FindItem(int id)
        {
            var item = _items.FirstOrDefault(i => i.ItemId == id);
            if (item == null && InflatedMenus.Count > 0)
            {
                item = new MenuItem(id);
                _items.Add(item);
            }
            return item;
        }
    }

    /// <summary>A menu item: id, title and the view shown for it in the action bar.</summary>
    public partial class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int id)
        {
            ItemId = id;
        }

        public int ItemId { get; }

        public string Title { get; private set; }

        public View ActionView { get; set; }

        public IMenuItem SetTitle(string title)
        {
            Title = title;
            return this;
        }
    }
}

namespace AndroidX.Core.View
{
    public static partial class MenuItemCompat
    {
        public static Android.Views.View GetActionView(Android.Views.IMenuItem item) => item?.ActionView;
    }
}
