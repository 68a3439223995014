/*
 * Timeline block of the match info page. It holds the match, three-letter team labels, the final
 * event and one EventItemVM per event, and it offers a command that opens the tournament tables.
 * All values come from the constructor except Items and IsDark, which can also be set later.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Linq;
using Meldabex.API.Models;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.Tables;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Info.Items
{
    public class InfoTimelineItemVM : BaseViewModel
    {
        #region Fields

        private IMvxCommand _selectionChangedCommand;
        private IMvxCommand _tableCommand;
        private MvxObservableCollection<EventItemVM> _items;

        #endregion

        #region Properties

        public IMvxCommand SelectionChangedCommand
        {
            // Created on first read and then reused.
            get => _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand(OnSelectionItemExecute));
        }

        public IMvxCommand TableCommand
        {
            // Also created lazily. On execution it resolves the navigation service from the IoC
            // container and opens the tables screen with ClearAndPush navigation. The screen is
            // keyed by the home team's id when IsOurTeamHomeMatch is true, and by the away team's
            // id otherwise.
            get => _tableCommand ?? (_tableCommand = new MvxCommand(()
                => Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<TablesViewModel>(new TablesBundle(NavigationType.ClearAndPush, 
                    Model.IsOurTeamHomeMatch ? Model.HomeTeam.Id : Model.OnTheRoadTeam.Id))));
        }

        public string HomeTeamName { get; }

        public string OnTheRoadTeamName { get; }

        public bool TableCommandAvailable { get; }

        public MatchStatus Status { get; }

        public Event FinalEvent { get; }

        /// <summary>
        /// Goes through SetProperty, so replacing the whole collection refreshes bindings.
        /// </summary>
        public MvxObservableCollection<EventItemVM> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public bool IsDark { get; set; }

        public bool IsOurTeamHomeMatch { get; private set; }

        public API.Models.Match Model { get; }

        #endregion

        #region Constructor

        public InfoTimelineItemVM(API.Models.Match model, IEnumerable<Event> events, Event finalEvent)
        {
            Model = model;
            Status = model.Status;
            IsOurTeamHomeMatch = model.IsOurTeamHomeMatch;

            // Keeps the first three characters of the upper-cased name, so "Arsenal" becomes
            // "ARS"; a name shorter than three characters is kept whole.
            HomeTeamName = new string(model.HomeTeam.Name.ToUpperInvariant().Take(3).ToArray());
            OnTheRoadTeamName = new string(model.OnTheRoadTeam.Name.ToUpperInvariant().Take(3).ToArray());
            FinalEvent = finalEvent;
            // The table link is offered only while the match is live.
            TableCommandAvailable = model.Status == MatchStatus.Live;

            // When events is null, Items stays null rather than empty.
            if (events != null)
            {
                Items = new MvxObservableCollection<EventItemVM>(events.Select(SetupEventItem));
            }
        }

        #endregion

        #region Methods

        private EventItemVM SetupEventItem(Event model)
        {
            return new EventItemVM(model);
        }

        void OnSelectionItemExecute() { }

        #endregion
    }
}
