/*
 * A card holder with no views or bindings of its own: both overrides only call CardViewHolder, so
 * it sets up and binds exactly as that base does.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Converters;
using View = Android.Views.View;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders
{
    public class MainClosestMatchViewHolder : CardViewHolder
    {

        public MainClosestMatchViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }
        
        protected override void DoInit(View view)
        {
            base.DoInit(view);
        }

        protected override void BindData()
        {
            base.BindData();
        }
    }
}
