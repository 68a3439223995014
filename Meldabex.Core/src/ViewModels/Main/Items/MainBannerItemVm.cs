/*
 * Exposes one main-page banner as bindable image, title, description and link list. A tapped link
 * is routed either to in-app deeplink navigation or to the system browser.
 */
using MvvmCross;
using MvvmCross.Commands;
using Xamarin.Essentials;
using Meldabex.API.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Services;
using System.Collections.Generic;
using System.Windows.Input;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels.Cabinet;

namespace Meldabex.Core.ViewModels.Main.Items
{
    public class MainBannerItemVm : MvxViewModel
    {
        private ICommand _selectionChangedCommand;
        /// <summary>
        /// The command is created on first access and then reused for every later read.
        /// </summary>
        public ICommand SelectionChangedCommand => _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand<BannerLink>(OnSelectionChangedExecute));

        internal Banner Model { get; private set; }

        public string ImageUrl { get; private set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        public List<BannerLink> Items { get; private set; }


        public MainBannerItemVm(Banner model)
        {
            Model = model;
            ImageUrl = model.ImageUrl;
            Title = model.Title;
            Description = model.Description;
            Items = model.Links;
        }

        /// <summary>
        /// A null selection is ignored. A deeplink takes priority over an external link, and a link
        /// with neither does nothing.
        /// </summary>
        private void OnSelectionChangedExecute(BannerLink link)
        {
            if (link is null)
                return;

            if (!link.Deeplink.IsNullOrEmtpy())
            {
                Mvx.Resolve<IDeeplinkNavigationVmService>().NavigateTo(link.Deeplink);
            }
            else if (!link.ExternalLink.IsNullOrEmtpy())
            {
                Browser.OpenAsync(link.ExternalLink);
            }
        }
    }
}
