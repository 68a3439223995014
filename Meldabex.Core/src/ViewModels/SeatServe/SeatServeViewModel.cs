/*
 * Backs a page that shows a web address: Start hands LoadContent to a worker task, which sets
 * Loading, assigns a fixed address to Url for the bound view and clears Loading. Navigation data
 * arrives earlier through InitFromBundle and only decides the navigation type.
 */
using System;
using System.Threading.Tasks;
using ConnectionBase.Exceptions;
using MvvmCross.ViewModels;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;

namespace Meldabex.Core.ViewModels.SeatServe
{
    public class SeatServeViewModel : BasePageViewModel
    {
        private string _url;

        public string Url
        {
            get => _url;
            set => SetProperty(ref _url, value);
        }

        public SeatServeViewModel()
        {
        }

        private void InitFromBundle(BaseBundle bundle)
        {
            // Default navigation clears the stack before pushing, unlike the Push default in
            // StadiumServicesViewModel.
            VmNavigationType = bundle.NavigationType == NavigationType.Default ? NavigationType.ClearAndPush : bundle.NavigationType;
        }

        private async Task LoadContent()
        {
            Loading = true;

            try
            {
                // A fixed login address with no per-user token is loaded here.
                Url = "https://stadium-food.example/app/#/login/token";
            }
            catch (ConnectionException connectionException)
            {
                OnConnectionException(connectionException);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            // Also reached after either catch, so Loading is cleared even when a step fails.
            Loading = false;
        }

        /// <summary>
        /// Copies the incoming data into SaveBundle, then reads it as a BaseBundle whose navigation
        /// type the private overload maps.
        /// </summary>
        protected override void InitFromBundle(IMvxBundle parameters)
        {
            SaveBundle = new MvxBundle(parameters.Data);
            var startMyTickets = parameters.ReadAs<BaseBundle>();
            InitFromBundle(startMyTickets);
        }

        public override void Start()
        {
            base.Start();

            // Not awaited, so Url and Loading change later from a worker thread.
            Task.Run(() => LoadContent());
        }
    }
}
