/*
 * Adapter for BindableLinearLayout that creates each item view through an ITemplateSelector and
 * raises DataSetChanged after the base MvxAdapter has handled every collection change. A
 * parameterless NotifyDataSetChanged is sent on as a Reset event. For each item, GetBindableView
 * asks the selector for a view type, inflates that type's layout with a fresh binding context,
 * creates that type's view holder, and then assigns the item as the holder's DataContext.
 */
using System;
using System.Collections.Specialized;
using Android.Content;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

using Meldabex.Droid.Phone.Adapters.TemplateSelectors;

namespace Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout
{
    public class BindableLinearLayoutAdapter
        : MvxAdapter, IBindableLinearLayoutAdapter
    {
        public BindableLinearLayoutAdapter(Context context, IMvxAndroidBindingContext bindingContext)
            : base(context, bindingContext)
        {
        }

        protected BindableLinearLayoutAdapter(IntPtr javaReference, JniHandleOwnership transfer) 
            : base(javaReference, transfer)
        {
        }

        public event EventHandler<NotifyCollectionChangedEventArgs> DataSetChanged;

        private ITemplateSelector itemTemplateSelector;
        public ITemplateSelector ItemTemplateSelector
        {
            get => itemTemplateSelector;
            set => itemTemplateSelector = value;
        }

        public override void NotifyDataSetChanged()
        {
            NotifyDataSetChanged(
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public override void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e)
        {
            base.NotifyDataSetChanged(e);
            
            // Subscribers are notified only after the base adapter has processed the change.
            if (DataSetChanged != null)
                DataSetChanged(this, e);
        }

        protected override View GetBindableView(View convertView, object dataContext, ViewGroup parent, int templateId)
        {
            // The convertView and templateId arguments are ignored, so every call builds a new
            // view whose type comes from the selector. ItemTemplateSelector has to be set before
            // any view is requested.
            var viewHolder = CreateViewHolder(parent, ItemTemplateSelector.GetItemViewType(dataContext));

            viewHolder.DataContext = dataContext;

            return viewHolder.ItemView;
        }

        protected virtual MvxRecyclerViewHolder CreateViewHolder(ViewGroup parent, int viewType)
        {
            var ctx = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);

            var view = ctx.BindingInflate(ItemTemplateSelector.GetItemLayoutId(viewType), parent, false);

            // The holder type is created through reflection with a (View, binding context)
            // constructor. The result is cast with as, so a type that is not an
            // MvxRecyclerViewHolder gives null.
            return Activator.CreateInstance(ItemTemplateSelector.GetItemViewHolderType(viewType), view, ctx) as MvxRecyclerViewHolder;
        }
    }
}
