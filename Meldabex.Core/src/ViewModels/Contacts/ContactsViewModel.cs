/*
 * Shows a contacts menu. On Start it fills Items with two fixed entries, shops on a map and the
 * stadium. On selection it maps each entry's ContactType to an action: an in-app web page with a
 * header, the system browser, or the office screen.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Meldabex.API;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Contacts;
using Meldabex.Core.ViewModels.Contacts.Items;
using Meldabex.Core.ViewModels.Contacts.Models;
using Meldabex.Core.ViewModels.Office;
using Meldabex.Core.ViewModels.Web;

namespace Meldabex.Core.ViewModels.Contacts
{
    public class ContactsViewModel : BasePageViewModel
    {
        private List<ContactsItemVm> _items;

        private IMvxCommand _selectionChangedCommand;

        #region Host

        private const string SHOP_URL = "https://shop.example";

        #endregion
    
        #region Commands

        public IMvxCommand SelectionChangedCommand =>
            _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand<ContactsItemVm>(OnItemSelectionChanged));

        #endregion

        #region Binding properties

        public List<ContactsItemVm> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        #endregion

        #region Constructors

        public ContactsViewModel()
        {
            AnalyticsName = "Меню приложения \\ Экран меню - Контакты";
            AnalyticsClass = "Экран меню - Контакты";
            TrackInAnalytics = true;

            // Starts with an empty list so bindings see no null before LoadContent runs.
            Items = new List<ContactsItemVm>();
        }

        #endregion

        #region Methods

        
        private void InitFromBundle(BaseBundle bundle)
        {
            // No navigation type in the bundle means ClearAndPush; otherwise the bundle's type is
            // used.
            VmNavigationType = bundle.NavigationType == NavigationType.None
                ? NavigationType.ClearAndPush
                : bundle.NavigationType;
        }

        private void LoadContent()
        {
            // A new list is assigned rather than adding to the old one, because List does not
            // notify; SetProperty raises the change instead.
            Items = new List<ContactsItemVm>
            {			
                   new ContactsItemVm(ContactsResources.ShopsOnMap, ContactType.ShopsOnMap),
                   new ContactsItemVm(ContactsResources.Stadium, ContactType.Stadium)
            };
        }
        
        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // Copies the raw bundle data into SaveBundle before parsing it.
            SaveBundle = new MvxBundle(parameters.Data);
            var data = parameters.ReadAs<BaseBundle>();

            InitFromBundle(data);
        }

        public override void Start()
        {
            base.Start();

            // Builds the list on a pool thread without awaiting it.
            Task.Run(() => LoadContent());
        }
    
        #endregion
        
        #region Command actions

        private void OnItemSelectionChanged(ContactsItemVm item)
        {
            // Each type chooses its destination; any value without a case does nothing.
            switch (item.Type)
            {
                case ContactType.OnlineShop:
                    // Opens the system browser and does not await the returned task.
                    Browser.OpenAsync(SHOP_URL);
                    break;
                case ContactType.ShopsOnMap:
                    // Both web entries push the same header web page, differing only in the URL
                    // from ApiSettings and the resource title.
                    ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push, ApiSettings.ShopsOnMapUrl,
                        ContactsResources.ShopsOnMap));
                    break;
                case ContactType.Stadium:
                    ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push, ApiSettings.StadiumUrl, ContactsResources.Stadium));
                    break;
                case ContactType.Office:
                    ShowViewModel<OfficeViewModel>(new BaseBundle(NavigationType.Push));
                    break;
                default:
                    break;
            }
        }

        #endregion
    }
}
