/*
 * MvxAdapter subclass whose GetBindableView override passes every argument straight to the base,
 * so views are created and bound just as MvxAdapter does it.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Meldabex.Droid.Phone.Base.Adapters
{
    public class CustomAdapter: MvxAdapter
    {
        public CustomAdapter(Context context, IMvxAndroidBindingContext bindingContext) : base(context, bindingContext)
        {
        }
        
        protected override View GetBindableView(View convertView, object dataContext, ViewGroup parent, int templateId)
        {
            return base.GetBindableView(convertView, dataContext, parent, templateId);
        }
    }
}
