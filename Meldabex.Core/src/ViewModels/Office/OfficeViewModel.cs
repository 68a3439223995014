/*
 * Shows the office contact card. Start loads the office info through the contacts service on a
 * background task, then sets the photo URL and the name. Text is built from the address, phone,
 * working hours and email, and each part is included only when it is not empty. Each part after
 * the address is prefixed with a label from the contacts resources.
 */
namespace Meldabex.Core.ViewModels.Office
{
    using System;
    using System.Threading.Tasks;
    using Meldabex.API.Services;
    using MvvmCross;
    using Meldabex.Core.Extentions;
    using Meldabex.Core.Models;
    using Meldabex.Core.Models.Bundles;
    using Meldabex.Core.Resources.Contacts;
    using ConnectionBase.Exceptions;
    using MvvmCross.ViewModels;
    using Newtonsoft.Json;

    public class OfficeViewModel : BasePageViewModel
    {
        #region Variables

        private string _photoUrl;
        private string _name;
        private string _text;

        #endregion

        #region Services

        /// <summary>
        /// Resolved lazily on the first read of ApiService.
        /// </summary>
        private IContactsService _apiService;

        #endregion

        #region Properties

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

        public IContactsService ApiService => _apiService ?? (_apiService = Mvx.Resolve<IContactsService>());

        #endregion

        #region Constructors

        public OfficeViewModel()
        {
            // Sets a fixed analytics name for this page.
            AnalyticsName = "Контакты/Офис";
        }

        #endregion

        #region Init

        void InitFromBundle(BaseBundle bundle)
        {
            VmNavigationType = bundle.NavigationType == NavigationType.Unknown ? NavigationType.ClearAndPush : bundle.NavigationType;
        }

        #endregion

        #region Load Content

        private async Task LoadContent()
        {
            this.Loading = true;

            try
            {
                // No cancellation token is passed, so this request is not tied to unbinding.
                var office = await this.ApiService.LoadOfficeInfo();
                // A null result leaves the photo, name and text as they were.
                if(office != null)
                {
                    this.PhotoUrl = office.PhotoPreviewUrl;
                    this.Name = office.Title;
                    // Text starts empty, and each present field is appended below in a fixed
                    // order.
                    this.Text = string.Empty;

                    if (!string.IsNullOrEmpty(office.Address))
                    {
                        // For example, an office with only an address and an email gets the
                        // address plus a newline, followed by the email label and the email.
                        this.Text = this.Text + office.Address + Environment.NewLine;
                    }

                    if (!string.IsNullOrEmpty(office.Phone))
                    {
                        this.Text = this.Text + ContactsResources.Phone + office.Phone + Environment.NewLine;
                    }

                    if (!string.IsNullOrEmpty(office.WorkTime))
                    {
                        this.Text = this.Text + ContactsResources.WorkTime + office.WorkTime + Environment.NewLine;
                    }

                    if (!string.IsNullOrEmpty(office.Email))
                    {
                        // Email is the last part, so no newline is added after it.
                        this.Text = this.Text + ContactsResources.Email + office.Email;
                    }
                }
            }
            catch (ConnectionException cex)
            {
                this.OnConnectionException(cex);
            }
            catch (Exception ex)
            {
                this.OnException(ex);
            }

            // Both catch blocks above fall through, so Loading is cleared on success and on
            // failure.
            this.Loading = false;
        }

        #endregion

        #region Interface Implementation

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            this.SaveBundle = new MvxBundle(parameters.Data);

            var baseBundle = parameters.ReadAs<BaseBundle>();
            this.InitFromBundle(baseBundle);
        }

        public override void Start()
        {
            base.Start();
            // The load is started without being awaited, so Start returns at once.
            Task.Run(LoadContent);
        }

        #endregion
    }
}
