/*
 * Edits one field of the user's profile, chosen by the PersonalDataTypes value in the
 * EditProfileBundle; the address type edits four fields at once through AddressItems.
 * InitFromBundle copies the current value into Value and records it in _defaultValue, so
 * DataChanged can tell whether anything was edited. Saving runs SetData, which validates email,
 * first name, surname and phone and writes the value into the bundled User. It then sends that
 * user through the session service, publishes a UserChangedMessage and closes. Closing with
 * unsaved changes asks for confirmation, but only while the screen is active.
 */
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Extentions;
using Meldabex.Core.Helpers;
using Meldabex.Core.Messages;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Cabinet.EditProfile.Items;
using Meldabex.Core.ViewModels.Cabinet.Settings;
using ConnectionBase.Exceptions;
using System.Threading;
using Meldabex.Core.Resources.Cabinet;

#nullable enable

namespace Meldabex.Core.ViewModels.Cabinet.EditProfile
{
    public class EditProfileViewModel : BasePageViewModel
    {
        #region Variables

        /// <summary>
        /// Value as loaded from the bundle, used by DataChanged. For the address type, Value is
        /// never assigned, so both stay null.
        /// </summary>
        private string? _defaultValue;

        private PersonalDataTypes _dataType;

        /// <summary>
        /// The User object taken from the bundle. SetData writes into it directly before the
        /// request, so edits remain on it even when the save fails or is cancelled.
        /// </summary>
        private User? _user;

        /// <summary>
        /// Date for the DOB type; it stays at its default when the user has no birthdate and none
        /// is picked.
        /// </summary>
        private DateTimeOffset _dateTimeOffset;

        #endregion

        #region Commands

        private IMvxCommand? _saveCmd;
        /// <summary>
        /// The lambda discards the task OnSave returns, so errors are handled only inside OnSave.
        /// </summary>
        public IMvxCommand SaveCmd => _saveCmd ??= new MvxCommand(() => OnSave());

        private IMvxCommand? _setDateTimeOffsetCmd;
        /// <summary>
        /// Called with the date chosen in the picker; it updates both the stored date and the
        /// displayed text.
        /// </summary>
        public IMvxCommand SetDateTimeOffsetCmd => _setDateTimeOffsetCmd ??= new MvxCommand<DateTimeOffset>(OnSetDateTimeOffset);

        IMvxCommand? _closeCmd;
        public IMvxCommand CloseCmd => _closeCmd ??= new MvxCommand(OnClose);

        #endregion

        #region Properties

        /// <summary>
        /// Computed on each read and raises no change notification; here it is read only by OnClose
        /// and OnSave.
        /// </summary>
        public bool DataChanged => Value != _defaultValue;

        public PersonalDataTypes DataType => _dataType;

        public DateTimeOffset DateTimeOffset => _dateTimeOffset;

        private string _value = null!;
        /// <summary>
        /// Text of the edited field. For DOB it holds the formatted date for display only; SetData
        /// saves _dateTimeOffset instead of parsing this text.
        /// </summary>
        public string Value { get => _value; set => SetProperty(ref _value, value); }

        private string _fieldName = null!;
        public string FieldName { get => _fieldName; set => SetProperty(ref _fieldName, value); }

        private MvxObservableCollection<AddressItemVM>? _addressItems;
        /// <summary>
        /// Filled only for the address type, with four rows in the order country, city, street,
        /// index; SetData reads them back by index 0 to 3.
        /// </summary>
        public MvxObservableCollection<AddressItemVM>? AddressItems
        {
            get => _addressItems;
            set => SetProperty(ref _addressItems, value);
        }

        private IUserService? _apiService;
        public IUserService ApiService => _apiService ??= Mvx.Resolve<IUserService>();

        #endregion

        public EditProfileViewModel()
        {
            AnalyticsName = "Личный кабинет/Редактирование";
        }

        #region Private methods

        private void InitFromBundle(EditProfileBundle parameters)
        {
            // A bundle with NavigationType.None falls back to Push.
            VmNavigationType = parameters.NavigationType == NavigationType.None ? NavigationType.Push : parameters.NavigationType;

            _dataType = parameters.DataType;
            _user = parameters.User;

            // A type with no case here leaves Value and FieldName unset.
            switch (_dataType)
            {
                case PersonalDataTypes.DOB:
                    // A missing birthdate leaves Value null and _dateTimeOffset at its default.
                    SetDateTimeOffsetValue(_user.Birthdate);
                    FieldName = CabinetResources.DOB;
                    break;
                case PersonalDataTypes.Email:
                    // The ! only silences the nullable warning; a null email still makes Value
                    // null.
                    Value = _user.Email!;
                    FieldName = CabinetResources.EmailFull;
                    break;
                case PersonalDataTypes.FirstName:
                    Value = _user.Name!;
                    FieldName = CabinetResources.Name;
                    break;
                case PersonalDataTypes.Surname:
                    Value = _user.Surname!;
                    FieldName = CabinetResources.Surname;
                   break;
                case PersonalDataTypes.MiddleName:
                    Value = _user.MiddleName!;
                    FieldName = CabinetResources.MiddleName;
                    break;
                case PersonalDataTypes.Nickname:
                    Value = _user.Nickname!;
                    FieldName = CabinetResources.Nickname;
                    break;
                case PersonalDataTypes.Phone:
                    Value = _user.Phone!;
                    FieldName = CabinetResources.Phonenumber;
                    break;
                case PersonalDataTypes.Address:
                    AddressItems = new MvxObservableCollection<AddressItemVM>() 
                    {
                        new AddressItemVM(CabinetResources.Country, _user.Country),
                        new AddressItemVM(CabinetResources.City, _user.City),
                        new AddressItemVM(CabinetResources.Street, _user.Street),
                        new AddressItemVM(CabinetResources.Index, _user.Index)
                    };
                    break;
            }
            // Taken after the switch, so it matches what the view first shows; for DOB that is the
            // formatted date string.
            _defaultValue = Value;
        }

        private void OnSetDateTimeOffset(DateTimeOffset obj)
        {
            // Because DataChanged compares text, picking a date that formats the same as the
            // original, such as the same day at another time, still counts as unchanged.
            SetDateTimeOffsetValue(obj);
        }

        /// <summary>
        /// Returns false only for an invalid email, an empty first name or surname, or an invalid
        /// phone. On failure that field of _user is left untouched. Every other type returns true,
        /// and nickname and middle name accept empty text.
        /// </summary>
        private bool SetData()
        {
            bool valid = true;

            switch (_dataType)
            {
                case PersonalDataTypes.DOB:
                    // Saves the picked DateTimeOffset rather than the display text in Value.
                    _user!.Birthdate = _dateTimeOffset;
                    break;
                case PersonalDataTypes.Email:
                    valid = Value.IsMail();
                    if (valid) 
                    {
                        _user!.Email = Value; 
                    }
                    break;
                case PersonalDataTypes.FirstName:
                    valid = !Value.IsNullOrEmpty();
                    if (valid)
                    {
                        _user!.Name = Value;
                    }
                    break;
                case PersonalDataTypes.Surname:
                    valid = !Value.IsNullOrEmpty();
                    if (valid)
                    {
                        _user!.Surname = Value;
                    }
                    break;
                case PersonalDataTypes.Phone:
                    valid = PhoneNumberHelper.IsValid(Value);
                    if (valid)
                    {
                        // Stores the cleaned, formatted number rather than the text as typed.
                        _user!.Phone = PhoneNumberHelper.FormatWithClean(Value);
                    }
                    break;
                case PersonalDataTypes.Nickname:
                    _user!.Nickname = Value;
                    break;
                case PersonalDataTypes.MiddleName:
                    _user!.MiddleName = Value;
                    break;
                case PersonalDataTypes.Address:
                    // Depends on the four rows built in InitFromBundle keeping their order.
                    _user!.Country = AddressItems![0].Text;
                    _user!.City = AddressItems![1].Text;
                    _user!.Street = AddressItems![2].Text;
                    _user!.Index = AddressItems![3].Text;
                    break;
            }
            return valid;
        }

        private void OnClose()
        {
            // For the address type DataChanged stays false, so this branch closes without asking.
            if (DataChanged) 
            {
                // On an inactive screen with changes, neither a dialog nor a close happens.
                if (IsActive)
                {
                    UserDialogs.Confirm(new ConfirmConfig
                    {
                        Message = CabinetResources.ExitWithOutSave,
                        CancelText = CabinetResources.ExitWithOutSaveNo,
                        OkText = CabinetResources.ExitWithOutSaveYes,
                        OnAction = (bool confirm) =>
                        {
                            // Choosing cancel keeps the screen open with the edits.
                            if (confirm)
                            {
                                Close(this);
                            }
                        },
                    });
                }
            }
            else
            {
                Close(this);
            }
        }

        private async Task OnSave()
        {
            // An unchanged field closes without a save. An address edit never changes Value, so it
            // always goes on to the save, which closes the screen once it succeeds.
            if (!DataChanged && _dataType != PersonalDataTypes.Address)
            {
                Close(this);
                return;
            }

            // Set only after the early exit, so an unchanged field closes without showing the
            // loader.
            Loading = true;

            // When validation fails, no request is sent and no alert is shown; the loader simply
            // clears at the end.
            var valid = SetData();
            if (valid)
            {
                try
                {
                    // Stops a previous save that is still in flight, if its source is not already
                    // cancelled.
                    if (OnUnbindCTS != null && !OnUnbindCTS.IsCancellationRequested)
                    {
                        OnUnbindCTS.Cancel();
                    }

                    OnUnbindCTS = new CancellationTokenSource();
                    await Mvx.Resolve<ISessionService>().ChangeUserDataTo(_user!, OnUnbindCTS.Token);

                    // Published only after the session call returns, so subscribers receive the
                    // user as saved.
                    Mvx.Resolve<IMvxMessenger>().Publish(new UserChangedMessage(this, _user!));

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

            // Also reached after failed validation or any caught error; values SetData already
            // wrote into _user stay there.
            Loading = false;
        }

        /// <summary>
        /// A null date leaves both _dateTimeOffset and Value unchanged. The format gives the day
        /// without a leading zero, the month name abbreviated in the current culture, and a
        /// four-digit year.
        /// </summary>
        private void SetDateTimeOffsetValue(DateTimeOffset? dt)
        {
            if (dt.HasValue)
            {
                _dateTimeOffset = dt.Value;
                Value = dt.Value.ToString("d MMM yyyy");
            }
        }

        #endregion

        #region Override methods

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            SaveBundle = new MvxBundle(parameters.Data);
            // Reads the bundle as EditProfileBundle, which carries the data type and the User that
            // InitFromBundle needs.
            var bundle = parameters.ReadAs<EditProfileBundle>();
            InitFromBundle(bundle);
        }

        public override void Start()
        {
            base.Start();
        }

        #endregion
    }
}
