/*
 * Holds one row of the player-voting list: the player's id, number, name and role icon, plus a
 * rating entered as text. Setting RatingString parses it into the nullable Rating. Any text that
 * doesn't parse, such as a placeholder label, leaves Rating null, so only numeric picks count as
 * votes.
 */
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.Core.Resources.Matches;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Teams.VotePlayers.Items
{
    public class VotePlayerItemVM : MvxViewModel
    {
        string _ratingString;

        public string Id { get; }
        public float? Rating { get; private set; }
        public string RatingString
        {
            get => _ratingString;
            set
            {
                _ratingString = value;

                // float.TryParse uses the current culture, so "3" gives 3 and "abc" gives null.
                if (float.TryParse(value, out float f)) Rating = f; else Rating = null;

                RaisePropertyChanged(() => RatingString);
            }
        }
        public string Number { get; }
        public string Name { get; }
        public string IconBase64 { get; }

        public bool Editable { get; }

        public VotePlayerItemVM(TeamPlayer player, bool editable)
        {
            // A player the user has already rated stays read-only, even when the screen as a whole
            // is editable.
            Editable = editable && player.UserRating == null;

            Id = player.Id;
            Rating = player.UserRating;
            // The backing field is assigned directly, so construction raises no change
            // notification. For example, a rating of 4 shows as "4".
            _ratingString = Rating == null ? MatchesResources.NoRating : Rating.Value.ToString();
            Number = player.Number?.ToString();
            Name = player.FullName;
            IconBase64 = player.RoleIcon;
        }
    }
}
