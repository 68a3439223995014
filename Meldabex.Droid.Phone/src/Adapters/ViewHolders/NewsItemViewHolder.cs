/*
 * Shows a news item card using only the CardViewHolder base behavior, adding no views or bindings
 * of its own.
 */
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.News.Items;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders
{
    public class NewsItemViewHolder : CardViewHolder<NewsItemVm>
    {
        public NewsItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {

        }
    }
}
