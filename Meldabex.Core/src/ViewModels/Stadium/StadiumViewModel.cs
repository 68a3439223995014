/*
 * Shows stadium contact details: Start fires LoadContent on a background task, which fetches the
 * stadium record through the lazily resolved contacts service and fills PhotoUrl, Name and a
 * multi-line Text for binding. InitFromBundle receives the navigation parameters, keeps a copy of
 * the raw bundle and picks the navigation type. Loading is raised while the fetch runs, and
 * connection errors are routed separately from all other failures.
 */
using System;
using System.Threading.Tasks;
using Meldabex.Core.Extentions;
using Meldabex.Core.Messages;
using Meldabex.API.Services;
using MvvmCross;
using Meldabex.Core.Resources.Contacts;
using Meldabex.Core.ViewModels.Main;
using Meldabex.Core.ViewModels.StadiumServices;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Stadium
{
    public class StadiumViewModel : BasePageViewModel
    {
        public string PhotoUrl
        {
            get => _photoUrl;
            set => SetProperty(ref _photoUrl, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        private string _photoUrl;
        private string _name;
        private string _text;
        private IContactsService _apiService;
        /// <summary>
        /// Resolved from the MvvmCross container on first access and cached after that.
        /// </summary>
        public IContactsService ApiService => _apiService ?? (_apiService = Mvx.Resolve<IContactsService>());

        public StadiumViewModel()
        {
            AnalyticsName = "Контакты/Стадион";
        }

        private void InitFromBundle(BaseBundle bundle)
        {
            // A bundle that names no navigation type falls back to ClearAndPush; any other value
            // is kept as given.
            VmNavigationType = bundle.NavigationType == NavigationType.None ? NavigationType.ClearAndPush : bundle.NavigationType;
        }

        private async Task LoadContent()
        {
            Loading = true;

            try
            {
                // A null response leaves the earlier PhotoUrl, Name and Text in place.
                var stadiumResponse = await ApiService.LoadStadiumInfo();
                if (stadiumResponse != null)
                {
                    PhotoUrl = stadiumResponse.PhotoPreviewUrl;
                    Name = stadiumResponse.Title;
                    // Text is rebuilt from empty on each load, and each present field adds a line.
                    // For address "A" and phone "1" it becomes "A", a newline, the phone label,
                    // "1" and a newline. Missing fields add nothing, and email comes last with no
                    // trailing newline.
                    Text = string.Empty;

                    if (!stadiumResponse.Address.IsNullOrEmpty())
                    {
                        Text += stadiumResponse.Address + Environment.NewLine;
                    }

                    if (!stadiumResponse.Phone.IsNullOrEmpty())
                    {
                        Text += ContactsResources.Phone + stadiumResponse.Phone + Environment.NewLine;
                    }

                    if (!stadiumResponse.WorkTime.IsNullOrEmpty())
                    {
                        Text += ContactsResources.WorkTime + stadiumResponse.WorkTime + Environment.NewLine;
                    }

                    if (!stadiumResponse.Email.IsNullOrEmpty())
                    {
                        Text += ContactsResources.Email + stadiumResponse.Email;
                    }
                }
            }
            catch (ConnectionBase.Exceptions.ConnectionException e)
            {
                OnConnectionException(e);
            }
            catch (Exception e)
            {
                OnException(e);
            }

            // Also reached after either catch, so the loading state is cleared on failure too.
            Loading = false;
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

            // Not awaited, so Start returns at once and the properties are set later from a pool
            // thread.
            Task.Run(LoadContent);
        }
    }
}
