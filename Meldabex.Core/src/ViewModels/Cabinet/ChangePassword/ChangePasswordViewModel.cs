/*
 * Drives the change-password form. The three bound password fields are checked locally, then the
 * old and new passwords are sent through the user service, and the screen closes once the call
 * succeeds. Validation stops at the first failing rule and shows an alert only while the screen is
 * active. Each save cancels any request still running on the current OnUnbindCTS and installs a
 * fresh source before calling the service. A bundle without a navigation type opens the screen as
 * a modal.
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
using Meldabex.Core.Resources.Cabinet;

namespace Meldabex.Core.ViewModels.Cabinet.ChangePassword
{
    public class ChangePasswordViewModel : BasePageViewModel
    {
        #region Commands

        private IMvxCommand? _saveCmd;
        /// <summary>
        /// The lambda discards the task OnSave returns, so errors are handled only by OnSave's own
        /// catch blocks.
        /// </summary>
        public IMvxCommand SaveCmd => _saveCmd ??= new MvxCommand(() => OnSave());

        IMvxCommand? _closeCmd;
        public IMvxCommand CloseCmd => _closeCmd ??= new MvxCommand(OnClose);

        #endregion

        #region Properties
        private string _oldPassword = null!;
        public string OldPassword { get => _oldPassword; set => SetProperty(ref _oldPassword, value); }

        private string _newPassword = null!;
        public string NewPassword { get => _newPassword; set => SetProperty(ref _newPassword, value); }

        private string _newPasswordConfirm = null!;
        public string NewPasswordConfirm { get => _newPasswordConfirm; set => SetProperty(ref _newPasswordConfirm, value); }

        private IUserService? _apiService;
        public IUserService ApiService => _apiService ??= Mvx.Resolve<IUserService>();

        #endregion

        public ChangePasswordViewModel()
        {
            AnalyticsName = "Личный кабинет/Изменение пароля";
        }

        #region Private methods

        private void InitFromBundle(BaseBundle baseBundle)
        {
            // A bundle with NavigationType.None falls back to PresentModal.
            VmNavigationType = baseBundle.NavigationType == NavigationType.None ? NavigationType.PresentModal : baseBundle.NavigationType;
        }

        private void OnClose()
        {
            Close(this);
        }

        /// <summary>
        /// Checks in order: old password present, new password present, confirmation equal to the
        /// new one. For example, old "a", new "" and confirm "" fails on the second rule and never
        /// reaches the comparison.
        /// </summary>
        private bool CheckData()
        {
            if (OldPassword.IsNullOrEmpty())
            {
                // Skipping the alert on an inactive screen does not change the result; the check
                // still fails.
                if (IsActive)
                {
                    UserDialogs.Alert(CabinetResources.ChangePasswordEmptyOldPass);
                }
                return false;
            }
            else if (NewPassword.IsNullOrEmpty())
            {
                if (IsActive)
                {
                    UserDialogs.Alert(CabinetResources.ChangePasswordEmptyNewPass);
                }
                return false;
            }
            else if (NewPassword != NewPasswordConfirm)
            {
                if (IsActive)
                {
                    UserDialogs.Alert(CabinetResources.ChangePasswordConfirmPasswordNotMatch);
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        private async Task OnSave()
        {
            // Set before validation, so a failed check still turns the loader on briefly before
            // the final reset.
            Loading = true;

            if (CheckData())
            {
                try
                {
                    // Stops a previous save that is still in flight, if its source is not already
                    // cancelled.
                    if (OnUnbindCTS != null && !OnUnbindCTS.IsCancellationRequested)
                    {
                        OnUnbindCTS.Cancel();
                    }

                    // The new source goes into the shared base property, so anything that later
                    // cancels OnUnbindCTS also stops this request.
                    OnUnbindCTS = new CancellationTokenSource();
                    await ApiService.ChangePassword(OldPassword, NewPassword, OnUnbindCTS.Token);

                    // Reached only when ChangePassword completes without throwing.
                    Close(this);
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
            }

            // Runs on every path, including failed validation and caught errors.
            Loading = false;
        }

        #endregion

        #region Override methods

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            SaveBundle = new MvxBundle(parameters.Data);
            var bundle = parameters.ReadAs<BaseBundle>();
            InitFromBundle(bundle);
        }

        #endregion
    }
}
