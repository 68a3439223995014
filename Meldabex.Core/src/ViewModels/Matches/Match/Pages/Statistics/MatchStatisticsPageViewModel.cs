/*
 * Statistics tab of a match page. Start queues one request for the match's statistics groups and
 * then replaces Items with one group view model per returned group. The request uses the base
 * class's unbind cancellation token. Connection errors and other errors go to the base handlers
 * and leave Items as it was, which is null before any successful load. Loading covers the whole
 * attempt.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.ViewModels.Matches.Match.Models;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Statistics.Items;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Statistics
{
    public class MatchStatisticsPageViewModel : BasePageViewModel, IMatchPageViewModel
    {
        private bool _started;
        public bool Started => _started;

        public API.Models.Match Model { get; }

        public MatchPageType Type => MatchPageType.Statistics;

        #region Items

        private MvxObservableCollection<StatsGroupItemVM> _items;
        /// <summary>
        /// Список
        /// </summary>
        public MvxObservableCollection<StatsGroupItemVM> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        #endregion

        #region Services

        private readonly IMatchesService _apiService;
        #endregion

        public MatchStatisticsPageViewModel(IMatchesService apiService, API.Models.Match model)
        {
            Model = model;
            _apiService = apiService;
        }

        private async Task LoadContent()
        {
            Loading = true;

            try
            {
                // The unbind token lets the request be cancelled when the page is unbound. Any
                // cancellation exception thrown here lands in the generic catch.
                var response = await _apiService.LoadMatchStatistics(Model.Id, OnUnbindCTS.Token);
                Items = new MvxObservableCollection<StatsGroupItemVM>(response.Select(x => SetupItem(x)));
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            // This runs after a success and also after a caught failure.
            Loading = false;
        }

        private StatsGroupItemVM SetupItem(API.Models.StatsGroup x) => new StatsGroupItemVM(x);

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // Keeps a new bundle built from the incoming data as SaveBundle and reads no
            // parameters from it.
            SaveBundle = new MvxBundle(parameters.Data);
        }

        public override void Start()
        {
            base.Start();
            Task.Run(LoadContent);
            _started = true;
        }
    }
}
