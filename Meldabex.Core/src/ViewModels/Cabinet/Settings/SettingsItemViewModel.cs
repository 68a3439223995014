namespace Meldabex.Core.ViewModels.Cabinet.Settings
{
    using System;
    using MvvmCross.Commands;
    using Meldabex.API.Models;
    using Meldabex.Core.ViewModels._base;

    /// <summary>
    /// A social network row of the settings: Model holds its type and whether it is connected.
    /// SwitchCommand hands the row to the owner, which connects or unlinks the network and then
    /// reports the result through SetState.
    /// </summary>
    public class SettingsItemViewModel : BaseItemViewModel
    {
        private readonly Action<SettingsItemViewModel> _onSwitch;

        public SocialNet Model { get; }

        private bool _enabled = true;
        public bool Enabled
        {
            get => _enabled;
            set => SetProperty(ref _enabled, value);
        }

        private IMvxCommand _switchCommand;
        public IMvxCommand SwitchCommand => _switchCommand ?? (_switchCommand = new MvxCommand(() => _onSwitch?.Invoke(this)));

        public SettingsItemViewModel(SocialNet model, Action<SettingsItemViewModel> onSwitch)
        {
            Model = model;
            _onSwitch = onSwitch;
        }

        /// <summary>
        /// Stores the connection state on the model and raises Model, so bindings to
        /// Model.Connected read it again.
        /// </summary>
        public void SetState(bool connected)
        {
            Model.Connected = connected;
            RaisePropertyChanged(nameof(Model));
        }
    }
}
