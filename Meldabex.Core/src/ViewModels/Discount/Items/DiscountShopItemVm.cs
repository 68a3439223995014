/*
 * Wraps one discount shop for display, copying its icon URL, description, name and website into
 * bindable properties when constructed, and offering a command that opens the shop's website in
 * the system browser. The command reads the website from Model rather than from WebUrl, so later
 * edits to WebUrl do not change what is opened.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using Xamarin.Essentials;
using Meldabex.API;
using Meldabex.API.Services;

namespace Meldabex.Core.ViewModels.Discount.Items
{
    public class DiscountShopItemVm : MvxViewModel
    {
        #region Properties
        private IMvxCommand _openLinkCommand;
        private string _imageUrl;
        private string _description;
        private string _name;
        private string _webUrl;

        /// <summary>
        /// The command is built on first access and the same instance is returned afterwards; a
        /// null or empty website makes it do nothing.
        /// </summary>
        public IMvxCommand OpenLinkCommand =>
            _openLinkCommand ?? (_openLinkCommand = new MvxCommand(async () =>
                                                    {
                                                        if (!string.IsNullOrEmpty(Model.WebSite))
                                                        {
                                                            try
                                                            {
                                                                if (!Model.WebSite.Contains("https") &&
                                                                    !Model.WebSite.Contains("http"))
                                                                {
                                                                    Model.WebSite = "http://" + Model.WebSite;
                                                                }
                                                                // Any exception from opening the browser is
                                                                // swallowed, so the command never throws to its
                                                                // caller.
                                                                await Browser.OpenAsync(Model.WebSite);
                                                            }
                                                            catch
                                                            {
                                                                // ignored
                                                            }
                                                        }
                                                    })
                                                    );

        public string ImageUrl
        {
            get => _imageUrl;
            // SetProperty stores the value and raises a change notification only when the value
            // differs.
            set => SetProperty(ref _imageUrl, value);
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string WebUrl
        {
            get => _webUrl;
            set => SetProperty(ref _webUrl, value);
        }

        public DiscountShop Model { get; }

        #endregion

        /// <summary>
        /// A null model throws when its members are read.
        /// </summary>
        public DiscountShopItemVm(DiscountShop model)
        {
            Model = model;
            ImageUrl = model.IconUrl;
            Description = model.Description;
            Name = model.Name;
            WebUrl = model.WebSite;
        }
    }
}
