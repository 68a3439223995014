/*
 * Runs the totalizator page of a match: it loads the rules text and a list of matches to predict,
 * lets the user pick goals for each, and sends the predictions. Start runs LoadContent on a
 * background task, which fills the goals picker and then fetches rules and matches in parallel
 * using the base class's unbind token. Each match becomes a TotalizatorMatchItemVM, whose score
 * edits change the Match model it wraps. MakeBets reads those models back and sends only matches
 * with both sides set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ConnectionBase.Exceptions;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.ViewModels.Matches.Match.Models;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Totalizator.Items;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Totalizator
{
    public class MatchTotalizatorPageViewModel : BasePageViewModel,  IMatchPageViewModel
    {
        IMvxCommand _selectionChangedCommand;
        IMvxCommand _makeBetsCommand;

        bool _started;
        string _htmlRules;
        MvxObservableCollection<TotalizatorMatchItemVM> _items;
        TotalizatorMatchItemVM _selectedItem;
        bool _goalsPickerVisible;

        IMatchesService _apiService;

        #region IMatchPageViewModel impl

        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand<TotalizatorMatchItemVM>(OnSelectionChangedExecute));
        public IMvxCommand MakeBetsCommand => _makeBetsCommand ?? (_makeBetsCommand = new MvxCommand(OnMakeBetsExecute));

        public bool Started => _started;
        public MatchPageType Type => MatchPageType.Totalizator;
        public API.Models.Match Model { get; private set; }
        #endregion

        public int MaxGoals => 20;

        public List<string> Goals { get; }

        public string Teams { get; }

        public string HtmlRules
        {
            get => _htmlRules;
            set => SetProperty(ref _htmlRules, value);
        }

        public MvxObservableCollection<TotalizatorMatchItemVM> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public TotalizatorMatchItemVM SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public bool GoalsPickerVisible
        {
            get => _goalsPickerVisible;
            set => SetProperty(ref _goalsPickerVisible, value);
        }

        public IMatchesService ApiService => _apiService ?? (_apiService = Mvx.Resolve<IMatchesService>());

        public MatchTotalizatorPageViewModel(API.Models.Match model)
        {
            Model = model;
            Teams = model.HomeTeam.Name + " – " + model.OnTheRoadTeam.Name;
            Items = new MvxObservableCollection<TotalizatorMatchItemVM>();
            // The first picker entry is a hyphen. Choosing it passes text that fails int.TryParse,
            // which clears that side of the prediction.
            Goals = new List<string>
            {
               "-"
            };
        }

        /// <summary>
        /// The picker values are added before the two requests, which run in parallel, so the
        /// list holds "-" followed by 0 to 19 (MaxGoals is 20, the loop stops before it) before
        /// any match can be picked.
        /// </summary>
        async Task LoadContent()
        {
            Loading = true;

            // Goals is a plain List that the view reads when the picker opens, which a match row
            // must be shown for first.
            for (int goals = 0; goals < MaxGoals; goals++)
            {
                Goals.Add(goals.ToString());
            }

            await Task.WhenAll(LoadRules(), LoadMatches());

            Loading = false;
        }

        async Task LoadRules()
        {
            try
            {
                // Both requests take OnUnbindCTS.Token. A cancellation exception is not a
                // ConnectionException, so it reaches OnException.
                var result = await ApiService.TotalizatorRules(OnUnbindCTS.Token);
                // A null result leaves HtmlRules null.
                HtmlRules = result?.Text;
            }
            catch (ConnectionException cex) { OnConnectionException(cex); }
            catch (Exception ex) { OnException(ex); }
        }

        async Task LoadMatches()
        {
            try
            {
                // The new collection is built in full and assigned once. A null match list still
                // ends as an empty Items collection.
                var dataSource = new MvxObservableCollection<TotalizatorMatchItemVM>();

                var matches = await ApiService.LoadTotalizatorMatches(Model?.Id, OnUnbindCTS.Token);
                matches?.ForEach(match => { dataSource.Add(SetupItem(match)); });

                Items = dataSource;
            }
            catch (ConnectionException cex) { OnConnectionException(cex); }
            catch (Exception ex) { OnException(ex); }
        }

        TotalizatorMatchItemVM SetupItem(API.Models.Match model)
        {
            return new TotalizatorMatchItemVM(model);
        }

        void OnSelectionChangedExecute(TotalizatorMatchItemVM item)
        {
            // The selected row is the one the goals picker edits once it opens.
            SelectedItem = item;
            GoalsPickerVisible = true;
        }

        async void OnMakeBetsExecute()
        {
            Loading = true;

            // Only rows where both HomeTeam and OnTheRoadTeam are set are sent. For example, "2"
            // and "–" is skipped, while "2" and "1" is sent. This LINQ query is deferred and runs
            // only when it is enumerated.
            var items = Items.Where(item => item.Model.Score != null && item.Model.Score.HomeTeam != null && item.Model.Score.OnTheRoadTeam != null).Select(item => new TotalizatorMatch
            {
                MatchId = item.Model.Id,
                HomeTeamScore = item.Model.Score.HomeTeam.Goals,
                OtrTeamScore = item.Model.Score.OnTheRoadTeam.Goals
            });

            try
            {
                await ApiService.SendTotalizatorMatches(items, OnUnbindCTS.Token);
            }
            catch (ConnectionException cex) { OnConnectionException(cex); }
            catch (Exception ex) { OnException(ex); }

            // Loading is reset after both success and failure, and the page stays open.
            Loading = false;
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // Nothing is read from the bundle; the match comes in through the constructor.
            SaveBundle = new MvxBundle(parameters.Data);
        }

        public override void Start()
        {
            base.Start();

            // Started becomes true as soon as loading is scheduled, not when it finishes.
            Task.Run(LoadContent);
            _started = true;
        }
    }
}
