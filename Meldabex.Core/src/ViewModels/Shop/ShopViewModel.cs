/*
 * Builds a three-entry shop menu and sends the chosen entry to an in-app web page, the system
 * browser or the discount screen. The constructor sets an empty list so that bindings see a
 * non-null Items before Start runs. The bundle override reads the navigation type, and Start then
 * fills Items with the entries. The selection command dispatches on each entry's ContactType.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using Meldabex.Core.Attributes;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Shops;
using Meldabex.Core.ViewModels.Contacts.Items;
using Meldabex.Core.ViewModels.Contacts.Models;
using Meldabex.Core.ViewModels.Discount;
using Meldabex.Core.ViewModels.Web;

namespace Meldabex.Core.ViewModels.Shop
{
    /// <summary>
    /// Магазин
    /// </summary>
    public class ShopViewModel : BasePageViewModel
    {
        private const string SHOP_URL = "https://shop.club.example";
        private const string STADIUM_SHOP_URL = "https://stadium.shop.club.example";

        private IMvxCommand _selectionChangedCommand;
        private List<ContactsItemVm> _items;

        /// <summary>
        /// The command is created on first access and then reused; its parameter is the tapped
        /// ContactsItemVm.
        /// </summary>
        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand<ContactsItemVm>(OnItemSelectionChanged));
        public List<ContactsItemVm> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }
        
        public ShopViewModel()
        {
            AnalyticsName = "Магазин";
           
            Items = new List<ContactsItemVm>();
        }

        private void InitFromBundle(BaseBundle bundle)
        {
            // Default becomes ClearAndPush, and any other value is kept: a bundle with Push stays
            // Push.
            VmNavigationType = bundle.NavigationType == NavigationType.Default ? NavigationType.ClearAndPush : bundle.NavigationType;
        }

        private void LoadContent()
        {
            // Assigning a new list instance lets SetProperty see a changed reference and raise the
            // change notification; the order here is the display order.
            Items = new List<ContactsItemVm>
            {
                new ContactsItemVm(ShopsResources.StadiumOnlineShop, ContactType.Stadium),
                new ContactsItemVm(ShopsResources.OnlineShop, ContactType.OnlineShop),
                new ContactsItemVm(ShopsResources.ShopsOnMap, ContactType.ShopsOnMap)
            };
        }

        private void OnItemSelectionChanged(ContactsItemVm item)
        {
            // Each ContactType shown maps to one target, and any other type does nothing.
            switch (item.Type)
            {
                case ContactType.Stadium:
                    ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push, STADIUM_SHOP_URL, ShopsResources.StadiumOnlineShop));
                    break;

                case ContactType.OnlineShop:
                    // Unlike the other entries, this one leaves the app and opens the shop in the
                    // system browser.
                    Browser.OpenAsync(SHOP_URL);
                    break;

                case ContactType.ShopsOnMap:
                    // None is passed as the discount shop type for the map screen.
                    ShowViewModel<DiscountViewModel>(new DiscountBundle(NavigationType.Push, API.Models.DiscountShopsType.None));
                    break;

                default:
                    break;
            }
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // The raw bundle data is kept in SaveBundle before being read as a BaseBundle.
            SaveBundle = new MvxBundle(parameters.Data);
            var startMyTickets = parameters.ReadAs<BaseBundle>();
            InitFromBundle(startMyTickets);
        }

        public override void Start()
        {
            base.Start();

            LoadContent();
        }
    }
}
