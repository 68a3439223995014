/*
 * Declares a card view holder for AFBannerFrame items that adds nothing of its own, so view lookup
 * and binding come entirely from CardViewHolder.
 */
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Droid.Phone.Adapters.ViewHolders;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab
{
    public class AFBannerFrameItemViewHolder : CardViewHolder<AFBannerFrame>
    {
        #region Constructor

        public AFBannerFrameItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        #endregion
    }
}
