/*
 * Wraps one local notification event as a list row with an upper-cased name and an on/off flag.
 * Changes to the flag are passed to a callback given at construction, but the starting value from
 * the model is not.
 */
namespace Meldabex.Core.ViewModels.Cabinet.Items
{
    using System;
    using Meldabex.API.Models.Notifications;
    using Meldabex.Core.ViewModels._base;

    public class NotificationSettingItemVM : BaseItemViewModel
    {
        private Action<bool> _onChanged;

        private string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        private bool _enabled;
        public bool Enabled
        {
            get => _enabled;
            set
            {
                // The callback runs only when SetProperty returns true, meaning the value actually
                // changed, so setting the same value twice reports it once.
                if (SetProperty(ref _enabled, value))
                {
                    _onChanged?.Invoke(_enabled);
                }                
            }
        }

        public NotificationSettingItemVM(LocalNotificationEventModel model, Action<bool> onChanged)
        {
            Name = model.Name?.ToUpper();
            // Writes the field directly, so the starting value neither fires the callback nor
            // raises a property change.
            _enabled = model.Enabled;

            _onChanged = onChanged;
        }
    }
}
