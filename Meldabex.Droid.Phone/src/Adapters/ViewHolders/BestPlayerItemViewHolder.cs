/*
 * Card view holder for a best-player item; it only passes the view and binding context to
 * CardViewHolder.
 */
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.News;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders
{
	public class BestPlayerItemViewHolder : CardViewHolder
	{
		public BestPlayerItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
		{
		}
	}
}
