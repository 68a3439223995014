/*
 * View models for a team roster. TeamGroupItemVM turns a named player group into an upper-case
 * title and a list of player rows. TeamPlayerItemVM turns one player into a bindable number, name,
 * role icon and event items. The group passes its IsDark value to each player, and each player
 * passes it on to its events, all at construction. Changing IsDark later does not reach rows that
 * already exist. Each row also gets an Even flag based on its position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Info.Items;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Teams.Items
{
    public class TeamGroupItemVM : MvxViewModel
    {
        public string Title { get; }

        public List<TeamPlayerItemVM> Items { get; }

        public bool IsDark { get; set; }

        public TeamGroupItemVM(TeamGroup playersGroup, bool isDark = false)
        {
            IsDark = isDark;
            // GroupName must not be null, or the constructor throws.
            Title = playersGroup.GroupName.ToUpperInvariant();

            if (playersGroup.Players != null && playersGroup.Players.Any())
            {
                // Parity comes from IndexOf(x), which is the first position equal to x. With three
                // distinct players, indices 0, 1 and 2 give Even values of true, false and true.
                Items = new List<TeamPlayerItemVM>(playersGroup.Players.Select(x => SetupItem(x, playersGroup.Players.IndexOf(x) % 2 == 0)));
            }
            else
            {
                Items = new List<TeamPlayerItemVM>();
            }
        }

        private TeamPlayerItemVM SetupItem(TeamPlayer player, bool even) => new TeamPlayerItemVM(player, even, IsDark);
    }

    public class TeamPlayerItemVM : MvxViewModel
    {
        #region Properties
        private string _number;
        public string Number
        {
            get => _number;
            set => SetProperty(ref _number, value);
        }

        private string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        private string _iconBase64;
        public string IconBase64
        {
            get => _iconBase64;
            set => SetProperty(ref _iconBase64, value);
        }

        private List<EventItemVM> _events;
        public List<EventItemVM> Events
        {
            get => _events;
            set => SetProperty(ref _events, value);
        }

        public bool IsDark { get; set; }

        /// <summary>
        /// Read once from the player. Unlike the other row properties, it has no setter and sends
        /// no change notification.
        /// </summary>
        public bool IsOurTeamPlayer { get; }

        private bool _even;
        public bool Even
        {
            get => _even;
            set => SetProperty(ref _even, value);
        }
        #endregion

        public TeamPlayerItemVM(TeamPlayer player, bool even, bool isDark = false)
        {
            IsDark = isDark;
            IsOurTeamPlayer = player.IsOurTeamPlayer;

            // If player.Number is null, Number stays null rather than becoming an empty string.
            Number = player.Number?.ToString();
            Name = player.FullName;
            IconBase64 = player.RoleIcon;
            Even = even;

            // Events stays null, not an empty list, when the player has no events.
            if(!player.Events.IsNullOrEmpty())
            {
                // Each event row copies this player's IsDark value when it is created.
                Events = new List<EventItemVM>(player.Events.Select(x => new EventItemVM(x)
                {
                    IsDark = IsDark
                }));
            }
        }
    }
}
