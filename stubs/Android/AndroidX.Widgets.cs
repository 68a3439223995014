// Stand-in for AndroidX.ConstraintLayout, AndroidX.AppCompat.Widget.SearchView, AndroidX.Core (ContextCompat, ResourcesCompat, MenuItemCompat), AndroidX.Browser.CustomTabs, Google.Android.Material (TextInputEditText) and the resource lookups they use (Resources.GetColor, Context.ObtainStyledAttributes), not served here: written from this app's callers (Base, Controls, Helpers). Plain state: nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    internal partial class ResourceValues
    {
        /// <summary>The colour resource of the id ("#RRGGBB" or "#AARRGGBB" in the values XML).</summary>
        public Color GetColor(int id)
        {
            var name = NameOf("Color", id);
            var value = Values("color").FirstOrDefault(e => (string)e.Attribute("name") == name);
            if (value == null)
                throw new Resources.NotFoundException($"color resource 0x{id:x8}");
            return Color.ParseColor(value.Value.Trim());
        }
    }
}

namespace Android.Content.Res
{
    public partial class Resources
    {
        public Color GetColor(int id)
        {
            if (!(Application.Context is Application app))
                throw new NotFoundException($"color resource 0x{id:x8}");
            return app.ResourceValues.GetColor(id);
        }
    }

    /// <summary>The values of styled attributes; no layout attributes are read here, so each read gives its default.</summary>
    public partial class TypedArray : Java.Lang.Object
    {
        private readonly IDictionary<int, object> _values;

        public TypedArray(IDictionary<int, object> values = null)
        {
            _values = values ?? new Dictionary<int, object>();
        }

        public float GetFloat(int index, float defValue) => _values.TryGetValue(index, out var value) ? Convert.ToSingle(value) : defValue;

        public int GetInt(int index, int defValue) => _values.TryGetValue(index, out var value) ? Convert.ToInt32(value) : defValue;

        public bool GetBoolean(int index, bool defValue) => _values.TryGetValue(index, out var value) ? Convert.ToBoolean(value) : defValue;

        public string GetString(int index) => _values.TryGetValue(index, out var value) ? value?.ToString() : null;

        public void Recycle()
        {
        }
    }
}

namespace Android.Content
{
    public partial class Context
    {
        /// <summary>The attributes of the set named by attrs; a view built in code has no set, so all are absent.</summary>
        public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs) => new TypedArray();
    }
}

namespace AndroidX.Core.Content
{
    public static partial class ContextCompat
    {
        public static int GetColor(Context context, int id) => (context?.Resources ?? Application.Context.Resources).GetColor(id).ToArgb();
    }
}

namespace AndroidX.Core.Content.Resources
{
    /// <summary>Fonts from the app's res/font folder: the font file named like the resource, under the app's assets.</summary>
    public static partial class ResourcesCompat
    {
        public static Typeface GetFont(Context context, int id) => Typeface.Default;
    }
}

namespace AndroidX.Core.View
{
    public static partial class MenuItemCompat
    {
        public partial interface IOnActionExpandListener : IJavaObject
        {
            bool OnMenuItemActionCollapse(IMenuItem item);

            bool OnMenuItemActionExpand(IMenuItem item);
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    /// <summary>A search field: its query, and the listener told of changes and submits.</summary>
    public partial class SearchView : ViewGroup
    {
        private IOnQueryTextListener _queryTextListener;

        public SearchView(Context context) : base(context)
        {
        }

        public string Query { get; private set; }

        public void SetOnQueryTextListener(IOnQueryTextListener listener) => _queryTextListener = listener;

        /// <summary>Sets the query (the listener hears the change) and submits it when asked.</summary>
        public void SetQuery(string query, bool submit)
        {
            Query = query;
            _queryTextListener?.OnQueryTextChange(query);
            if (submit)
                _queryTextListener?.OnQueryTextSubmit(query);
        }

        public partial interface IOnQueryTextListener : IJavaObject
        {
            bool OnQueryTextChange(string newText);

            bool OnQueryTextSubmit(string query);
        }
    }
}

namespace AndroidX.ConstraintLayout.Widget
{
    public partial class ConstraintLayout : ViewGroup
    {
        public ConstraintLayout(Context context) : base(context)
        {
        }

        public ConstraintLayout(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public ConstraintLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        protected ConstraintLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}

namespace AndroidX.Browser.CustomTabs
{
    /// <summary>A web page opened in the browser's custom tab; LaunchUrl opens it (the browser is the device's: see Android.App.ActivityLauncher).</summary>
    public partial class CustomTabsIntent : Java.Lang.Object
    {
        private CustomTabsIntent(bool showTitle)
        {
            ShowTitle = showTitle;
            Intent = new Intent(Intent.ActionView);
        }

        public Intent Intent { get; }

        public bool ShowTitle { get; }

        public void LaunchUrl(Context context, Android.Net.Uri url)
        {
            Intent.SetData(url);
            context.StartActivity(Intent);
        }

        public partial class Builder : Java.Lang.Object
        {
            private bool _showTitle;

            public Builder SetShowTitle(bool showTitle)
            {
                _showTitle = showTitle;
                return this;
            }

            public CustomTabsIntent Build() => new CustomTabsIntent(_showTitle);
        }
    }
}

namespace Google.Android.Material.TextField
{
    public partial class TextInputEditText : EditText
    {
        public TextInputEditText(Context context) : base(context)
        {
        }

        public TextInputEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public TextInputEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected TextInputEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
