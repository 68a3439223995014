using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.CompositionTab
{
    /// <summary>
    /// Team title in the header strip of the line-ups tab: the live tab's team title (white, the
    /// team not selected dimmed to 40%). The selectable header adapter calls UpdateUI with whether
    /// this team's panel is the selected one.
    /// </summary>
    public class CompositionTabTeamTabHeaderItemViewHolder : CompositionTeamTabHeaderItemViewHolder
    {
        public CompositionTabTeamTabHeaderItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }
    }
}
