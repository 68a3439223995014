using Meldabex.Droid.Phone.Base.Extentions;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders.Event
{
    public partial class TeamEventViewHolder
    {
        /// <summary>
        /// The score next to the event shows on goal events only; it is set on every bind, since
        /// holders are recycled.
        /// </summary>
        private void SetVisibleScoreView()
        {
            homeTeamScoreTextView.Visibility = onTheRoadTeamScoreTextView.Visibility = ViewModel.IsGoalType.ToVisibility();
        }
    }
}
