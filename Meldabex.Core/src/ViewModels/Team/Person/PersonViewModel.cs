/*
 * Hosts the person screen and its pages. The screen is opened either with a full TeamPlayer in the
 * bundle or by deep link with only an id. InitFromBundle decides which path applies. Start then
 * runs LoadContent, which builds pages from the given model, or LoadFullContent, which first
 * fetches the model by id. Both put the info page first, add statistics for players and add media
 * when enabled. Choosing a page through SelectionChangedCommand sets SelectedItem, which reports
 * that page's screen name and class to analytics.
 */
using Meldabex.Core.Attributes;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.ViewModels.Team.Person.Models;
using Meldabex.Core.ViewModels.Team.Person.Pages;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Linq;
using System.Threading.Tasks;
using Meldabex.API.Models;
using System;
using Meldabex.API.Services;
using ConnectionBase.Exceptions;

namespace Meldabex.Core.ViewModels.Team.Person
{
    [Deeplink("person")]
    public class PersonViewModel : BasePageViewModel
    {
        /// <summary>
        /// True only when the bundle carried a person id; Start uses it to choose the loading path.
        /// </summary>
        private bool _fromDeeplink = false;

        /// <summary>
        /// Set only on the deep-link path; LoadFullContent loads the model with it.
        /// </summary>
        private string _personId;
        private IMvxCommand _selectionChangedCommand;
        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ??
            (_selectionChangedCommand = new MvxCommand<IPersonPageViewModel>(OnSelectionChangedExecute));
        public string TeamId { get; private set; }
        public TeamPlayer Model { get; private set; }
        public PersonType PersonType { get; private set; }
        public bool IsMediaEnabled { get; private set; }

        private string _personName;
        public string PersonName
        {
            get => _personName;
            set => SetProperty(ref _personName, value);
        }

        private MvxObservableCollection<IPersonPageViewModel> _items;
        public MvxObservableCollection<IPersonPageViewModel> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        private IPersonPageViewModel _selectedItem;
        public IPersonPageViewModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                // A null selection is ignored, so the previous page stays selected and no
                // analytics event is sent.
                if (value == null)
                {
                    return;
                }

                SetProperty(ref _selectedItem, value);

                // The analytics class joins the page label with the person's full name, so Model
                // must be loaded before a page is selected.
                switch (value.Type)
                {
                    case PersonPageType.Information:
                        AnalyticsName = "\"Команда\" \\ Экран Игрока - Информация";
                        AnalyticsClass = "Информация – " + Model.FullName;
                        break;
                    case PersonPageType.Media:
                        AnalyticsName = "\"Команда\" \\ Экран Игрока - Медиа";
                        AnalyticsClass = "Медиа – " + Model.FullName;
                        break;
                    case PersonPageType.Statistics:
                        AnalyticsName = "\"Команда\" \\ Экран Игрока - Статистика";
                        AnalyticsClass = "Статистика – " + Model.FullName;
                        break;
                }

                FirebaseAnalytics.SetScreenNameAndClass(AnalyticsName, AnalyticsClass);
            }
        }

        private readonly ITeamsService _apiService;

        public PersonViewModel(ITeamsService apiService)
        {
            AnalyticsName = "Команда/Персона";
            Items = new MvxObservableCollection<IPersonPageViewModel>();
            _apiService = apiService;
        }

        private void InitFromBundle(PersonBundle bundle)
        {
            // An unknown navigation type falls back to Push.
            VmNavigationType = bundle.NavigationType == NavigationType.Unknown ? NavigationType.Push : bundle.NavigationType;

            // Without a person id the bundle carries the full model, so nothing has to be fetched.
            if (bundle.PersonId.IsNullOrEmpty())
            {
                TeamId = bundle.TeamId;
                Model = bundle.Model;
                PersonType = bundle.PersonType;
                IsMediaEnabled = bundle.IsMediaEnabled;
                PersonName = Model.FullName.ToUpperInvariant();
            }
            else
            {
                _fromDeeplink = true;
                _personId = bundle.PersonId;
                // A deep link always enables media; the person type is parsed from the link's text
                // and keeps its default when parsing fails.
                IsMediaEnabled = true;
                TeamId = bundle.TeamId;
                if (Enum.TryParse(bundle.PersonDeepLinkType, out PersonType personType))
                {
                    PersonType = personType;
                }
            }

            // On the deep-link path Model is still null, so the id is used; a bundle with PersonId
            // 42 gives an analytics name ending in -42.
            AnalyticsName = $"Команда/Персона-{Model?.Id ?? _personId}";
        }

        private Task LoadContent()
        {
            return Task.Run(() =>
            {
                Loading = true;

                var pageVms = new MvxObservableCollection<IPersonPageViewModel>()
                {
                    new PersonInfoPageViewModel(_apiService, Model, PersonType)
                };
                
                if (PersonType == PersonType.Player)
                {
                    // Unlike LoadFullContent, this path adds statistics for any player without
                    // checking TeamId.
                    pageVms.Add(new PersonStatsPageViewModel(_apiService, TeamId, Model));
                }

                if (IsMediaEnabled)
                {
                    pageVms.Add(new PersonMediaPageViewModel(_apiService, Model, PersonType));
                }

                // Items is replaced with a new collection so the bound view sees one change.
                Items = new MvxObservableCollection<IPersonPageViewModel>(pageVms.ToList());
                Loading = false;
            });
        }

        private async Task LoadFullContent()
        {
            Loading = true;

            try
            {
                // The request is tied to the page's unbind cancellation token.
                Model = await _apiService.LoadPlayer(_personId, PersonType, OnUnbindCTS.Token);

                switch (PersonType)
                {
                    case PersonType.Coach:
                        await _apiService.LoadCoachInfo(_personId);
                        break;
                    case PersonType.Player:
                        await _apiService.LoadPlayerInfo(_personId);
                        break;
                    case PersonType.Manager:
                        await _apiService.LoadManagerInfo(_personId);
                        break;
                }

                PersonName = Model.FullName.ToUpperInvariant();
                var pageVms = new MvxObservableCollection<IPersonPageViewModel>()
                {
                    new PersonInfoPageViewModel(_apiService, Model, PersonType)
                };

                // Statistics need a team id, which a deep link may not carry.
                if (PersonType == PersonType.Player && TeamId != null)
                {
                    pageVms.Add(new PersonStatsPageViewModel(_apiService, TeamId, Model));
                }

                if (IsMediaEnabled)
                {
                    pageVms.Add(new PersonMediaPageViewModel(_apiService, Model, PersonType));
                }

                Items = new MvxObservableCollection<IPersonPageViewModel>(pageVms);
            }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            // Reached after a caught failure too, so the loading state is cleared.
            Loading = false;
        }

        private void OnSelectionChangedExecute(IPersonPageViewModel item)
        {
            SelectedItem = item;
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // A copy of the raw bundle data is kept in SaveBundle before it is parsed.
            SaveBundle = new MvxBundle(parameters.Data);

            var bundle = parameters.ReadAs<PersonBundle>();
            InitFromBundle(bundle);
        }

        public override void Start()
        {
            base.Start();

            // Both loads run on a background task without being awaited.
            if (_fromDeeplink)
            {
                Task.Run(LoadFullContent);
            }
            else
            {
                Task.Run(LoadContent);
            }
        }
    }
}
