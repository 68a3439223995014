/*
 * Builds the information tab of a person screen. The constructor copies display fields from the
 * TeamPlayer model and fills PersonData only with the values that are present. Start runs
 * LoadContent in the background. LoadContent fetches the detailed info for the person's type, puts
 * the short stats, biography and achievements items into a fresh collection, and assigns it to
 * Items in one step. For players it then loads news and appends that item. LoadMoreContent and
 * OnItemSelected both work through the NewsInfoItem created in that news step.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Threading.Tasks;
using Meldabex.API.Models;
using System.Collections.Generic;
using Meldabex.Core.Resources.Team;
using Meldabex.Core.ViewModels.News.Items;
using Meldabex.Core.ViewModels.Team.Person.Models;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items.Biography;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items.News;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items.Achievements;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items.Stats;
using Meldabex.API.Services;
using System;
using ConnectionBase.Exceptions;

namespace Meldabex.Core.ViewModels.Team.Person.Pages
{
    public class PersonInfoPageViewModel : RefreshViewModel, IPersonPageViewModel
    {
        private IMvxCommand _selectionChangedCommand;
        /// <summary>
        /// Created on first read and reused afterwards.
        /// </summary>
        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ??
           (_selectionChangedCommand = new MvxCommand<object>(OnItemSelected));

        private MvxObservableCollection<IPersonInfoItemVM> _items;
        public MvxObservableCollection<IPersonInfoItemVM> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public PersonType PersonType { get; }

        internal TeamPlayer Model { get; }
        /// <summary>
        /// Set only for players, by LoadNewsContent; stays null otherwise, which LoadMoreContent
        /// checks for.
        /// </summary>
        internal PersonInfoNewsItemVM NewsInfoItem { get; private set; }

        public bool Started { get; private set; }
        public PersonPageType Type => PersonPageType.Information;

        public string CoverPhotoUrl { get; }
        public string PersonPhotoUrl { get; }
        public string Number { get; }
        public string FullName { get; set; }
        public string RoleName { get; set; }
        public List<PersonDataItemVM> PersonData { get; }

        private readonly ITeamsService _apiService;

        public PersonInfoPageViewModel(ITeamsService apiService, TeamPlayer model, PersonType personType)
        {
            Model = model;
            PersonType = personType;
            CoverPhotoUrl = model.Photo;
            PersonPhotoUrl = model.PhotoPreviewUrl;
            Number = model.Number.HasValue ? model.Number.Value.ToString() : string.Empty;
            FullName = model.FullName;
            RoleName = model.RoleName;

            PersonData = new List<PersonDataItemVM>();
            // Each row is added only when its value exists, so the list can be empty, and the
            // order is fixed: birthdate, age, citizenship, height, weight.
            if (!model.Birthdate.IsNullOrEmpty())
            {
                PersonData.Add(new PersonDataItemVM(TeamResources.PersonInfoBirthdate, model.Birthdate));
            }

            if (model.Age.HasValue)
            {
                // The unit word after the age is chosen by StringPostfixCase from three resource
                // forms according to the number.
                PersonData.Add(new PersonDataItemVM(TeamResources.PersonInfoAge, $"{model.Age.Value} {model.Age.Value.StringPostfixCase(TeamResources.OneAge, TeamResources.TwoAge, TeamResources.FiveAge)}"));
            }

            if (!model.Citizenship.IsNullOrEmtpy())
            {
                PersonData.Add(new PersonDataItemVM(TeamResources.PersonInfoCitizenship, model.Citizenship));
            }

            if (!model.Height.IsNullOrEmtpy())
            {
                PersonData.Add(new PersonDataItemVM(TeamResources.PersonInfoHeight, model.Height));
            }

            if (!model.Weight.IsNullOrEmtpy())
            {
                PersonData.Add(new PersonDataItemVM(TeamResources.PersonInfoWeight, model.Weight));
            }

            Items = new MvxObservableCollection<IPersonInfoItemVM>();
            CanLoadMore = false;
            _apiService = apiService;
        }

        private async Task LoadContent()
        {
            Loading = true;
            try
            {
                TeamPersonInfo info = null;

                // Items are gathered in a local collection and assigned once, so the bound list
                // changes in one notification instead of one per item.
                var dataSource = new MvxObservableCollection<IPersonInfoItemVM>();

                // Each person type has its own endpoint; any other value leaves info null, and
                // Items ends up empty.
                switch (PersonType)
                {
                    case PersonType.Player:
                        info = await _apiService.LoadPlayerInfo(Model.Id);
                        break;
                    case PersonType.Coach:
                        info = await _apiService.LoadCoachInfo(Model.Id);
                        break;
                    case PersonType.Manager:
                        info = await _apiService.LoadManagerInfo(Model.Id);
                        break;
                }

                if (info != null)
                {
                    if (!info.ShortStatistic.IsNullOrEmpty())
                    {
                        dataSource.Add(new PersonInfoShortStatsItemVM(info.ShortStatistic));
                    }

                    if (!info.BiographyHtml.IsNullOrEmtpy())
                    {
                        // The biography and achievements items get a callback that re-raises Items
                        // so bound views refresh after the item shows all of its content.
                        dataSource.Add(new PersonInfoBiographyItemVM(info.BiographyHtml, OnShowAllBiographyExecute));
                    }

                    if (!info.Achievements.IsNullOrEmpty())
                    {
                        dataSource.Add(new PersonInfoAchievementsItemVM(info.Achievements, OnShowAllAchievementsExecute));
                    }
                }

                Items = dataSource;

                // News is loaded only after Items is set, so it ends up behind the stats,
                // biography and achievements items.
                if (PersonType == PersonType.Player)
                {
                    await LoadNewsContent();
                }
            }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            Loading = false;
        }

        private async Task LoadNewsContent()
        {
            try
            {
                NewsInfoItem = new PersonInfoNewsItemVM(Model.Id) { };
                await NewsInfoItem.LoadContent();

                // The news item is shown only when it has entries; because Items is already bound,
                // the add runs on the main thread.
                if (!NewsInfoItem.Items.IsNullOrEmpty())
                {
                    await InvokeOnMainThreadAsync(() => Items.Add(NewsInfoItem));
                    // Paging for this page follows the news item, and the command re-checks
                    // whether it can run.
                    CanLoadMore = NewsInfoItem.CanLoadMore;
                    MoreCommand.RaiseCanExecuteChanged();
                }
            }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        private void OnShowAllBiographyExecute()
        {
            RaisePropertyChanged(() => Items);
        }

        private void OnShowAllAchievementsExecute()
        {
            RaisePropertyChanged(() => Items);
        }

        private void OnItemSelected(object item)
        {
            // Only news entries are forwarded, to the news item's own selection command; any other
            // selection is ignored.
            if (item is NewsItemVm)
            {
                NewsInfoItem.SelectionChangedCommand.Execute(item);
            }
        }

        public override void Start()
        {
            base.Start();
            Started = true;

            // Not awaited; LoadContent catches its own errors and clears Loading itself.
            Task.Run(LoadContent);
        }

        protected override Task ReloadContent()
        {
            // Refreshing does no work on this page; the task completes at once.
            return Task.FromResult(string.Empty);
        }

        protected override async Task LoadMoreContent()
        {
            if (NewsInfoItem != null)
            {
                await NewsInfoItem.LoadMore();

                CanLoadMore = NewsInfoItem.CanLoadMore;
                MoreCommand.RaiseCanExecuteChanged();
                // After more news loads, the last slot is replaced with the same news item so the
                // list gets a change notification; this relies on LoadNewsContent having appended
                // it last.
                Items.ReplaceRange(new[] { NewsInfoItem }, Items.Count - 1, 1);
            }
        }
    }
}
