/*
 * Turns a deeplink string into navigation. The string is parsed, and its first part is checked
 * against and resolved by the view-model lookup service. Its third part becomes the MvxBundle
 * passed to navigation. Links that fail to parse (a null result) or are not registered are ignored
 * without error.
 */
using System;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Meldabex.Core.Extentions;

namespace Meldabex.Core.Services.Implementation
{
    public class DeeplinkNavigationVmService : IDeeplinkNavigationVmService
    {
        private IViewModelLookupService _lookupService;
        private IMvxNavigationService navigationService;
        /// <summary>
        /// Resolved from the Mvx IoC container on first use and then cached, so the container must
        /// be set up before any deeplink is handled.
        /// </summary>
        protected IViewModelLookupService LookupService
        {
            get
            {
                return _lookupService ?? (_lookupService = Mvx.IoCProvider.Resolve<IViewModelLookupService>());
            }
        }
        public IMvxNavigationService NavigationService
        {
            get
            {
                return navigationService ?? (navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>());
            }
        }
        public void NavigateTo(string deeplink)
        {
            var parsedDeeplink = DeeplinkExtentions.ParseDeeplink(deeplink); 
            if (parsedDeeplink != null)
            {
                var isDeeplinkRegistered = LookupService.IsRegisteredDeeplink(parsedDeeplink.Item1);
                // The returned task is not awaited here; NavigateToAsync is the variant whose
                // caller can wait for navigation to finish.
                if(isDeeplinkRegistered)  NavigationService.Navigate(LookupService.ResolveDeeplink(parsedDeeplink.Item1), new MvxBundle(parsedDeeplink.Item3));
            }
        }

        public async System.Threading.Tasks.Task NavigateToAsync(string deeplink)
        {
            var parsedDeeplink = DeeplinkExtentions.ParseDeeplink(deeplink);
            if (parsedDeeplink != null)
            {
                var isDeeplinkRegistered = LookupService.IsRegisteredDeeplink(parsedDeeplink.Item1);
                if (isDeeplinkRegistered) await NavigationService.Navigate(LookupService.ResolveDeeplink(parsedDeeplink.Item1), new MvxBundle(parsedDeeplink.Item3));
            }
        }
    }
}
