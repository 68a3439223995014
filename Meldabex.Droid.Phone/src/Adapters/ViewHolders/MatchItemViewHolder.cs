/*
 * A match-list card holder whose binding set for MatchItemVM adds nothing, leaving every binding
 * to base.BindData in CardViewHolder.
 */
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Items;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders
{
    public class MatchItemViewHolder : CardViewHolder
    {
        public MatchItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        { }
        protected override void BindData()
        {
            base.BindData();
            using (var bindingSet = this.CreateBindingSet<MatchItemViewHolder, MatchItemVM>())
            {
                // The set holds no bindings, so applying it adds none.
                bindingSet.Apply();
            }
        }
    }
}
