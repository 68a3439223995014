// Stand-in for MvvmCross.Platforms.Android.Binding.Views.MvxFrameControl (not served here): written from this app's callers.
using System;
using Android.Content;
using Android.Util;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    /// <summary>
    /// A frame showing one item (DataContext) through its own layout (ItemTemplateId), inflated
    /// once the template is set; its bindings follow the item.
    /// </summary>
    public partial class MvxFrameControl : global::Android.Widget.FrameLayout, IMvxBindingContextOwner
    {
        private int _itemTemplateId;

        public MvxFrameControl(Context context) : this(context, null)
        {
        }

        public MvxFrameControl(Context context, IAttributeSet attrs) : base(context)
        {
            BindingContext = new MvxAndroidBindingContext(context, new MvxSimpleLayoutInflaterHolder(new global::Android.Views.LayoutInflater(context)));
        }

        public IMvxBindingContext BindingContext { get; set; }

        public int ItemTemplateId
        {
            get => _itemTemplateId;
            set
            {
                _itemTemplateId = value;
                RemoveAllViews();
                if (value != 0 && BindingContext is IMvxAndroidBindingContext context)
                    context.BindingInflate(value, this);
            }
        }

        public object DataContext
        {
            get => BindingContext?.DataContext;
            set
            {
                if (BindingContext == null)
                    return;
                BindingContext.DataContext = value;
                (BindingContext as MvxBindingContext)?.RaiseDataContextChanged();
            }
        }
    }
}
