/*
 * Backs a discount card screen with four bindable text properties and two commands. Each command
 * shows a fixed alert, and only while the screen is active. Start runs LoadContent on the thread
 * pool. LoadContent brackets its work with Loading and replaces OnUnbindCTS with a new
 * cancellation source, cancelling the old one first if it is still live. A bundle without a
 * navigation type makes the screen use ClearAndPush.
 */
using System;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Services;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using ConnectionBase.Exceptions;
using Meldabex.API.Models.UserModels;
using Meldabex.Core.Services;

namespace Meldabex.Core.ViewModels.Cabinet.DiscountCard
{
    public class DiscountCardViewModel : BasePageViewModel
    {
        #region Commands

        private IMvxCommand? _discountsByCardCmd;
        /// <summary>
        /// Shows nothing when the screen is inactive; the alert text is a fixed string.
        /// </summary>
        public IMvxCommand DiscountsByCardCmd => _discountsByCardCmd ??= new MvxCommand(() =>
        {
            if (IsActive)
            {
                UserDialogs.Alert("Скидки по карте");
            }
        });

        private IMvxCommand? _changeCardCmd;
        public IMvxCommand ChangeCardCmd => _changeCardCmd ??= new MvxCommand(() =>
        {
            if (IsActive)
            {
                UserDialogs.Alert("Изменить карту");
            }
        });

        #endregion

        #region Properties

        private string _number = null!;
        public string Number { get => _number; set => SetProperty(ref _number, value); }

        private string _cardType = null!;
        public string CardType { get => _cardType; set => SetProperty(ref _cardType, value); }

        private string _status = null!;
        public string Status { get => _status; set => SetProperty(ref _status, value); }

        private string _discount = null!;
        public string Discount { get => _discount; set => SetProperty(ref _discount, value); }

        private IUserService? _apiService;
        /// <summary>
        /// Resolved from the MvvmCross container on first access and reused afterwards.
        /// </summary>
        public IUserService ApiService => _apiService ??= Mvx.Resolve<IUserService>();

        #endregion

        public DiscountCardViewModel()
        {
            AnalyticsName = "Личный кабинет/Дисконтная карта";
        }

        #region Private methods

        private void InitFromBundle(BaseBundle baseBundle)
        {
            // A bundle with NavigationType.None falls back to ClearAndPush.
            VmNavigationType = baseBundle.NavigationType == NavigationType.None ? NavigationType.ClearAndPush : baseBundle.NavigationType;
        }

        private async Task LoadContent()
        {
            Loading = true;

            try
            {
                // Cancel is skipped when there is no old source or it is already cancelled.
                if (OnUnbindCTS != null && !OnUnbindCTS.IsCancellationRequested)
                {
                    OnUnbindCTS.Cancel();
                }

                // The new source replaces the old one for any request started after this point.
                OnUnbindCTS = new CancellationTokenSource();
            }
            catch (OperationCanceledException) { }
            catch (ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
            finally { }

            // Reached after every caught exception as well, so the loader is always cleared.
            Loading = false;
        }

        #endregion

        #region Override methods

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // Keeps a copy of the raw bundle data in SaveBundle before reading it as a BaseBundle.
            SaveBundle = new MvxBundle(parameters.Data);
            var bundle = parameters.ReadAs<BaseBundle>();
            InitFromBundle(bundle);
        }

        public override void Start()
        {
            base.Start();
            // LoadContent runs on a thread-pool thread, so Loading is set from there, and Start
            // returns without waiting.
            _ = Task.Run(LoadContent);
        }

        #endregion
    }
}
