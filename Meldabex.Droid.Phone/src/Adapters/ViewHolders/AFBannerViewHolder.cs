/*
 * Card view holder for a banner item that adds nothing to CardViewHolder beyond passing the view
 * and binding context through.
 */
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders
{
#nullable enable
    public class AFBannerViewHolder : CardViewHolder
    {
        public AFBannerViewHolder(View view, IMvxAndroidBindingContext? context) : base(view, context)
        {


        }

    }
}
