/*
 * Works as the statistics section item holder it extends, except that IsShowWinline returns true,
 * which turns on whatever the base class ties to that flag for live items.
 */
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Items;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab
{
  public class LiveStatisticsSectionItemViewHolder : StatisticsSectionItemViewHolder
  {
    #region Properties
    public override bool IsShowWinline => true;
    #endregion

    #region ~
    public LiveStatisticsSectionItemViewHolder(View view, IMvxAndroidBindingContext context)
      : base(view, context)
    {
    }
    #endregion
  }
}
