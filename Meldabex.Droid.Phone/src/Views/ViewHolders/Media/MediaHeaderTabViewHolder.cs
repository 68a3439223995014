/*
 * Tells the generic title-tab holder what to show for a media tab. The expression picks
 * BaseMediaTabViewModel.Title, and construction only hands the view and binding context to the
 * base.
 */
using System;
using System.Linq.Expressions;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Media.Abstract;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Media
{
    /// <summary>
    /// Title of one media tab (news, video, podcasts).
    /// </summary>
    public class MediaHeaderTabViewHolder : TitleTabViewHolder<BaseMediaTabViewModel>
    {
        public MediaHeaderTabViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        protected override Expression<Func<BaseMediaTabViewModel, string>> Title => vm => vm.Title;
    }
}
