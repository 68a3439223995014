/*
 * Presents one player in a live match line-up, with the player's details, their match events
 * grouped by icon, and a command that opens the player's profile. At construction the events are
 * grouped once into EventsGroups. A copied list of the same events is then split: a substitution
 * event is taken out into its own property, and so are goal events when the player has no role
 * icon. Whatever remains forms PlayerCommonEvents.
 */
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using System.Windows.Input;
using System.Threading.Tasks;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Models;
using MvvmCross.Commands;
using System.Collections.Generic;
using Meldabex.Core.ViewModels.Matches.Match.Items.Composition;
using System.Linq;
using System;

namespace Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Teams
{
    public class TeamPlayerItemViewModel : _base.BaseItemViewModel
    {
        #region Constructor

        private readonly string teamId;
        private readonly TeamPlayer player;

        public TeamPlayerItemViewModel(TeamPlayer player, string teamId)
        {
            this.teamId = teamId;
            this.player = player;
            Number = player.Number?.ToString();
            EventsGroups = ProduceTeamPlayerEventsGroups(player.Events).ToList();
            // ToList hands SetSpecialEvents a fresh list, so its removals leave player.Events
            // alone, and EventsGroups, already materialised above, still holds every event.
            SetSpecialEvents(player.Events.ToList());

            ShowCommand = new MvxAsyncCommand(OnShowAsync);
        }
        
        #endregion

            
        #region Properties

        public string Number { get; }

        public int Position => player.Position;

        public string Name => player.FullName;

        public string PhotoPreviewUrl => player.PhotoPreviewUrl;

        public string PhotoUrl => player.PhotoUrl;

        public string RoleIcon => player.RoleIcon;

        public bool IsOurTeamPlayer => player.IsOurTeamPlayer;

        public bool IsCaptain => player.IsCaptain;

        public IEnumerable<TeamPlayerEventsGroupViewModel> EventsGroups { get; }

        public ICommand ShowCommand { get; }

        #endregion


        #region Methods

        /// <summary>
        /// Groups events by Icon and takes each group's first EventType, with the group size as its
        /// count. For example, two events sharing one icon plus one goal give two groups with
        /// counts 2 and 1. The result is lazy, so each enumeration regroups the source as it stands
        /// at that moment.
        /// </summary>
        private IEnumerable<TeamPlayerEventsGroupViewModel> ProduceTeamPlayerEventsGroups(IEnumerable<Event> events)
        {
            var grouped = events.GroupBy(item => item.Icon).ToList();

            foreach (var group in grouped)
            {
                yield return new TeamPlayerEventsGroupViewModel(
                    group.FirstOrDefault().EventType,
                    group.Key,
                    group.Count()
                );
            }
        }

        private Task OnShowAsync()
        {
            // Players of other teams are not navigable, so the command completes without doing
            // anything.
            if (!IsOurTeamPlayer)
                return Task.CompletedTask;

            return NavigationService.Navigate<Team.Person.PersonViewModel>(
                new PersonBundle(NavigationType.Push, teamId, player, PersonType.Player, true)
            );
        }
        #endregion


        #region Events

        public bool HasRoleIcon => !RoleIcon.IsNullOrEmtpy();

        public bool HasAnyCommonEvent => PlayerCommonEvents.Any();
        public bool HasGoalEvent => GoalEvent != null;
        public bool HasReplacementEvent => ReplacementEvent != null;

        public String ReplacementText { get; private set; }
        public TeamPlayerEventsGroupViewModel ReplacementEvent { get; private set; }
        public TeamPlayerEventsGroupViewModel GoalEvent { get; private set; }

        public IEnumerable<TeamPlayerEventsGroupViewModel> PlayerCommonEvents { get; private set; }

        private void SetSpecialEvents(ICollection<Event> events)
        {
            // When there is no substitution, nothing is removed and the common events are the full
            // EventsGroups, so goals stay among them and GoalEvent remains null.
            if (SetReplacementEvent(events))
            {
                // Goals get their own slot only for a substituted player without a role icon;
                // otherwise they stay among the common events.
                if (!HasRoleIcon)
                    SetGoalEvent(events);

                // Built from the list after the removals, so the replacement and any goals picked
                // out do not appear twice.
                PlayerCommonEvents = ProduceTeamPlayerEventsGroups(events);

                return;
            }

            PlayerCommonEvents = EventsGroups;
        }

        private bool SetReplacementEvent(ICollection<Event> events)
        {
            var replacementEvent = PickupEvent(events, (playerEvent) => playerEvent.EventType == EventType.Replace);
            if (replacementEvent == null) return false;

            ReplacementText = $"{replacementEvent.Minute}' {replacementEvent.Text}";
            ReplacementEvent = new TeamPlayerEventsGroupViewModel(replacementEvent.EventType, replacementEvent.Icon, 1);
            return true;
        }

        private bool SetGoalEvent(ICollection<Event> events)
        {
            var goalEvents = PickupEvents(events, (playerEvent) => playerEvent.EventType == EventType.Goal
                                                                || playerEvent.EventType == EventType.GoalFromPenalty
                                                                || playerEvent.EventType == EventType.Autogoal).ToArray();

            if (goalEvents.Length == 0)
                return false;

            // Every goal, penalty-goal and own-goal event has already been removed, but only the
            // first icon group becomes GoalEvent. For example, two goals plus one own goal with a
            // different icon give GoalEvent a count of 2.
            GoalEvent = ProduceTeamPlayerEventsGroups(goalEvents).First();
            return true;
        }

        private static IEnumerable<Event> PickupEvents(ICollection<Event> playerEvents, System.Func<Event, bool> condition)
        {
            // Matches are copied to an array first, because removing items while the lazy Where is
            // still enumerating the collection would fail.
            var eventsToPickup = playerEvents.Where(condition).ToArray();

            foreach (var eventItem in eventsToPickup)
                playerEvents.Remove(eventItem);

            return eventsToPickup;
        }

        private static Event PickupEvent(ICollection<Event> playerEvents, System.Func<Event, bool> condition)
        {
            // Only the first matching event is taken and removed; later matches stay in the
            // collection.
            var ev = playerEvents.FirstOrDefault(condition);

            if (ev == null)
                return null;

            playerEvents.Remove(ev);

            return ev;
        }

        #endregion
    }
}
