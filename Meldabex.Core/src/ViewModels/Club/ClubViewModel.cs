/*
 * Drives the club info screen. On Start it runs two loads in parallel: the history categories
 * together with the HTML text of the selected category, and a list of managers wrapped as group
 * items. Both loads use the page's unbind cancellation token, and each one reports its own errors
 * through the base handlers without stopping the other. Changing the category reloads only the
 * HTML, and tapping a manager pushes a person page.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Extentions;
using Meldabex.Core.Helpers;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Team.Items;

namespace Meldabex.Core.ViewModels.Club
{
    public class ClubViewModel : BasePageViewModel
    {
        #region Properties

        private IMvxCommand _selectionChangedCommand;
        private string _htmlContent;
        private MvxObservableCollection<TeamGroupItemVM> _items;

        #endregion

        #region Commands

        /// <summary>
        /// Created on first access and cached, so bindings always get the same command instance.
        /// </summary>
        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ??
                                                      (_selectionChangedCommand = new MvxCommand<TeamItemVM>(OnItemSelectionChanged));

        #endregion

        #region Binding properties

        public TitleCategoriesFrame Title { get; set; }

        public string HtmlContent
        {
            get { return _htmlContent; }
            set { SetProperty(ref _htmlContent, value); }
        }

        public MvxObservableCollection<TeamGroupItemVM> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        #endregion

        #region Services

        private IClubService _apiService;

        /// <summary>
        /// Resolved lazily from the IoC container on first use and kept for the life of the view
        /// model.
        /// </summary>
        public IClubService ApiService
            => _apiService ?? (_apiService = Mvx.IoCProvider.Resolve<IClubService>());

        #endregion

        #region Constructors

        public ClubViewModel()
        {
            AnalyticsName = "Меню приложения \\ Меню - О клубе";
            AnalyticsClass = "Меню - О клубе";
            TrackInAnalytics = true;

            // The category frame starts empty and is filled by LoadHistory; its selection callback
            // triggers a reload of the HTML text.
            Title = new TitleCategoriesFrame("") { OnSelectionChanged = OnCategorySelectionChanged };
        }

        #endregion

        #region Methods

        private void InitFromBundle(BaseBundle bundle)
        {
            // A bundle without a navigation type falls back to ClearAndPush; any explicit type in
            // the bundle is kept.
            VmNavigationType = bundle.NavigationType == NavigationType.None
                ? NavigationType.ClearAndPush
                : bundle.NavigationType;
        }

        private async Task LoadContent()
        {
            Loading = true; 

            // Loading stays true until both loaders finish. Each loader catches its own
            // exceptions, so WhenAll does not fault when one request fails.
            await Task.WhenAll(
                LoadHistory(),
                LoadManagers()
           );

            Loading = false;
        }

        private async Task LoadHistory()
        {
            try
            {
                var categories = await ApiService.LoadHistoryCategories(OnUnbindCTS.Token);

                // With no categories the title frame is left as it is and no HTML request is made,
                // since LoadCategoryInfo reads Title.SelectedItem.
                if (!categories.IsNullOrEmpty())
                {
                    Title.Init(categories);
                    await LoadCategoryInfo();
                }
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception e)
            {
                OnException(e);
            }
        }

        private async Task LoadCategoryInfo()
        {
            try
            {
                var model = await ApiService.LoadHistoryInfo(Title.SelectedItem.ID, OnUnbindCTS.Token);
                // A missing model or missing text sets the content to an empty string rather than
                // leaving the previous HTML.
                HtmlContent = model?.Text ?? string.Empty;
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception e)
            {
                OnException(e);
            }
        }

        private async Task LoadManagers()
        {
            try
            {
                var items = await ApiService.LoadManagers(OnUnbindCTS.Token);
                // A null or empty result leaves the current Items collection as it is.
                if (!items.IsNullOrEmpty())
                {
                    Items = new MvxObservableCollection<TeamGroupItemVM>(items.Select(manager => new TeamGroupItemVM(manager)));
                }
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception e)
            {
                OnException(e);
            }
        }
        #endregion

        #region Command actions

        /// <summary>
        /// This is async void because it is used as a callback. It reloads the HTML for whatever
        /// item Title now holds as selected, with the loading indicator shown around the request.
        /// </summary>
        private async void OnCategorySelectionChanged(Category obj)
        {
            Loading = true;
            await LoadCategoryInfo();
            Loading = false;
        }

        private void OnItemSelectionChanged(TeamItemVM item)
        {
            // The person page gets the currently selected category ID together with the tapped
            // manager model and the Manager person type.
            ShowViewModel<Team.Person.PersonViewModel>(new PersonBundle(Models.NavigationType.Push, Title.SelectedItem.ID, item.Model, PersonType.Manager));
        }

        #endregion
        #region Methods

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // Keeps a copy of the raw bundle data before parsing it into a BaseBundle.
            SaveBundle = new MvxBundle(parameters.Data);
            var data = parameters.ReadAs<BaseBundle>();

            InitFromBundle(data);
        }

        public override void Start()
        {
            base.Start();
            
            // Loading runs on a pool thread so Start returns at once; the task is not awaited, and
            // errors are handled inside the loaders.
            Task.Run(() => LoadContent());
        }

        #endregion
    }
}
