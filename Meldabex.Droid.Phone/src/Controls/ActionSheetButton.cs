/*
 * Shows a button whose label follows the selected item of a filter view model and whose click
 * opens a bottom action sheet bound to that same view model. Every constructor runs Init, which
 * styles the button, creates the sheet, hooks the click handler and creates the binding context
 * before deferring Bind. Bind runs only once a data context arrives, so Text and the sheet's
 * DataContext stay unset until then.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.UI;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using Meldabex.Core.ViewModels.Filter;
using Meldabex.Droid.Phone.Controls.ActionSheet;

namespace Meldabex.Droid.Phone.Controls
{
    public class ActionSheetButton : Button, IMvxBindingContextOwner, IMvxDataConsumer
    {
        /// <summary>
        /// Assigned only in Init. ItemTemplateSelector and OnClick both go through it, so it must
        /// exist before either is used.
        /// </summary>
        private BottomActionSheetView bottomActionSheetView;

        /// <summary>
        /// Used by the runtime to wrap an existing Java object. It still runs Init, so a wrapped
        /// instance also gets the styling, the sheet and the bindings.
        /// </summary>
        protected ActionSheetButton(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
        {
            Init();
        }

        public ActionSheetButton(Context context) : base(context)
        {
            Init();
        }

        public ActionSheetButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public ActionSheetButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init();
        }

        public ActionSheetButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init();
        }

        protected override void Dispose(bool disposing)
        {
            // The click handler is removed only on an explicit dispose, before the base dispose
            // releases the Java peer that removing it calls into.
            if (disposing)
            {
                Click -= OnClick;
            }
            base.Dispose(disposing);
        }

        public IMvxBindingContext BindingContext { get; set; }
        /// <summary>
        /// Reads and writes go straight to the BindingContext that Init creates. Setting it is what
        /// lets the delayed Bind run.
        /// </summary>
        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        /// <summary>
        /// Forwards to the sheet, so the selector chooses item templates for the sheet's items and
        /// not for this button.
        /// </summary>
        public IMvxTemplateSelector ItemTemplateSelector
        {
            get => bottomActionSheetView.ItemTemplateSelector;
            set => bottomActionSheetView.ItemTemplateSelector = value;
        }

        /// <summary>
        /// Order matters here. The sheet must exist before Bind can target it, and the binding
        /// context must be created before DelayBind registers Bind on it. The size 16 is in dip
        /// units, so it scales with screen density but not with the user's font scale.
        /// </summary>
        private void Init()
        {
            SetCompoundDrawablesWithIntrinsicBounds(0, 0, 2131165403, 0);
            SetTypeface(ResourcesCompat.GetFont(Context, 2131230724), TypefaceStyle.Normal);
            SetTextSize(ComplexUnitType.Dip, 16F);
            SetBackgroundColor(Color.Transparent);
            bottomActionSheetView = new BottomActionSheetView(Context);
            bottomActionSheetView.SetMinMaxHeight(0.3f, 0.7f);
            Click += OnClick;
            this.CreateBindingContext();
            this.DelayBind(Bind);
        }

        private void Bind()
        {
            // The set is typed to FilterViewModel over IFilterItemViewModel, so both binding paths
            // assume that view model. Disposing the set at the end of the using block applies the
            // bindings.
            using (var bindingSet = this.CreateBindingSet<ActionSheetButton, FilterViewModel<IFilterItemViewModel>>())
            {
                bindingSet.Bind(this).For(v => v.Text).To(vm => vm.SelectedItem.Title);
                // The sheet gets the whole view model, so the sheet and this button read the same
                // instance.
                bindingSet.Bind(bottomActionSheetView).For(v => v.DataContext).To(vm => vm);
            }
        }

        private void OnClick(object sender, EventArgs e)
        {
            bottomActionSheetView.Show();
        }
    }
}
