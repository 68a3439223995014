/*
 * Runs an older, tabbed cabinet screen, in which a strip of title categories decides which
 * CabinetPage is shown. Start runs InitPages in the background. InitPages builds six pages, gives
 * their ids and names to the title strip and to the details page, and then selects the first page.
 * Selections from the strip and from the details page both go through SelectPage. SelectPage
 * starts each page's view model the first time it is chosen and treats the logout tab as an
 * action. InitFromBundle subscribes to photo-change messages, which reset a page's Started flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;
using Meldabex.Core.Extentions;
using Meldabex.Core.Messages;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Auth;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Cabinet.Activities;
using Meldabex.Core.ViewModels.Cabinet.CabinetDetails;
using Meldabex.Core.ViewModels.Cabinet.Orders;
using Meldabex.Core.ViewModels.Cabinet.Settings;
using Meldabex.Core.ViewModels.Cabinet.Tickets;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Menu;
using Meldabex.Core.ViewModels.Menu.Items;

namespace Meldabex.Core.ViewModels.Cabinet
{
    [Obsolete]
    public class CabinetViewModel : BasePageViewModel
    {
        /// <summary>
        /// Kept in a field so the photo-change subscription lasts as long as this view model.
        /// </summary>
        private MvxSubscriptionToken _photoToken;
        
        private TitleCategoriesFrame _title;
        public TitleCategoriesFrame Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// Empty until InitPages replaces it, so a selection made earlier finds no page.
        /// </summary>
        public List<CabinetPage> Pages { get; set; }

        private CabinetPage _selectedPage;
        public CabinetPage SelectedPage
        {
            get => _selectedPage;
            set => SetProperty(ref _selectedPage, value);    
        }

        public CabinetViewModel()
        {
            Pages = new List<CabinetPage>();
            AnalyticsName = "Личный кабинет";
            // Tab taps in the title strip are routed to SelectPage through OnSelectionChanged.
            Title = new TitleCategoriesFrame(Resources.Cabinet.CabinetResources.Title.ToUpper())
            {
                OnSelectionChanged = OnPageSelectionChanged
            };
        }

        private async Task InitPages()
        {
            var cabinetDetailsVM = new CabinetDetailsViewModel();

            var pages = new List<CabinetPage>
            {
                new CabinetPage(Resources.Cabinet.CabinetResources.Title, cabinetDetailsVM, CabinetPage.CabinetPageType.Cabinet),
                new CabinetPage(Resources.Cabinet.CabinetResources.TicketsAndSubscriptions, new TicketsOrdersViewModel(), CabinetPage.CabinetPageType.Tickets),
                new CabinetPage(Resources.Cabinet.CabinetResources.ShopOrders, new ShopOrdersViewModel(), CabinetPage.CabinetPageType.Orders),
                new CabinetPage(Resources.Cabinet.CabinetResources.Activity, new ActivitiesViewModel(), CabinetPage.CabinetPageType.Activity),
                new CabinetPage(Resources.Cabinet.CabinetResources.Settings, new SettingsViewModel(), CabinetPage.CabinetPageType.Settings),
                new CabinetPage(AuthResources.LogOut, new UserMenuItemVM(), CabinetPage.CabinetPageType.Logout),
            };

            // Keyed by PageType, so each page needs a distinct type; a duplicate type makes
            // ToDictionary throw. Each Category takes its ID from the page Id, and SelectPage
            // later matches on that ID.
            var titles = pages
                .ToDictionary(c => c.PageType, c => new Category
                {
                    ID = c.Id,
                    Tab = c.Name
                });
            

            Title.Init(titles.Values.ToList());

            // The details page receives every tab except its own Cabinet entry, for example the
            // five from Tickets to Logout.
            await cabinetDetailsVM.Init(titles.Where(c => c.Key != CabinetPage.CabinetPageType.Cabinet).Select(c => c.Value));
            // Wired after Init has finished, so a choice made inside the details page is passed on
            // to the title strip's selection command.
            cabinetDetailsVM.OnSelectionChanged = (item) =>
            {
                Title.SelectionChangedCommand?.Execute(item);
            };
            
            // Pages is assigned only after the strip and the details page are set up.
            Pages = pages;
            
            // The first page built is the Cabinet page, so that is the one initially selected and
            // started.
            SelectPage(Pages.First().Id);
        }

        private void OnPageSelectionChanged(Category obj)
        {
             SelectPage(obj.ID);
        }

        /// <summary>
        /// An unknown id leaves item null, and then no page is selected.
        /// </summary>
        private void SelectPage(string id)
        {
            var item = Pages.FirstOrDefault(p => p.Id == id);
            // The logout tab runs the logout command and shows the menu. Execution then continues,
            // so the logout page is also started and selected like any other tab.
            if (item?.PageType == CabinetPage.CabinetPageType.Logout)
            {
                if (item.ViewModel is UserMenuItemVM vm)
                {
                    vm.LogoutCommand.Execute();
                    ShowViewModel<MenuViewModel>();
                }
            }
            
            // Reselecting the current page does nothing, and neither does a missing page when
            // nothing is selected yet.
            if (item == SelectedPage)
            {
                return;
            }

            if (item != null)
            {
                // Started ensures each page's Start runs once, until something resets the flag.
                if (!item.Started)
                {
                    item.ViewModel.Start();
                    item.Started = true;
                }

                SelectedPage = item;
            }
        }

        private void OnPhotoChangedMessageResieved(PhotoChangedMessage msg)
        {
            // Clearing Started makes the profile page restart the next time it is selected.
            // Nothing happens when the list has no Profile page.
            var profilePage = Pages.FirstOrDefault(x => x.PageType == CabinetPage.CabinetPageType.Profile);
            if (profilePage != null)
            {
                profilePage.Started = false;
            }
        }

        private void InitFromBundle(BaseBundle baseBundle)
        {
            // Unlike the V2 cabinet, this screen defaults to ClearAndPush when the bundle leaves
            // the navigation type unset.
            VmNavigationType = baseBundle.NavigationType == NavigationType.NotSet
                ? NavigationType.ClearAndPush
                : baseBundle.NavigationType;

            _photoToken = Messenger.Subscribe<PhotoChangedMessage>(OnPhotoChangedMessageResieved);
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            SaveBundle = new MvxBundle(parameters.Data);
            var bundle = parameters.ReadAs<BaseBundle>();
            InitFromBundle(bundle);
        }
        
        public override void Start()
        {
            base.Start();
            // Not awaited; Start returns while the pages are built in the background.
            Task.Run(() => InitPages());
        }
    }
}
