/*
 * Tells the generic title-tab holder what to show for a match-centre tab. The expression below
 * picks BaseMatchTabViewModel.Title, and the view and binding context go to the base unchanged.
 */
using System;
using System.Linq.Expressions;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Items.Abstract;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match
{
    /// <summary>
    /// Title of one match centre tab (Live, Composition, Statistics).
    /// </summary>
    public class MatchTabViewHolder : TitleTabViewHolder<BaseMatchTabViewModel>
    {
        public MatchTabViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        protected override Expression<Func<BaseMatchTabViewModel, string>> Title => vm => vm.Title;
    }
}
