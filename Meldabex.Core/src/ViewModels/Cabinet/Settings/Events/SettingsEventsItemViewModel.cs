/*
 * Wraps one notification event for editing in a settings list. The constructor copies the event's
 * name, on/off flag and variant names into bindable properties. Each later edit of Enabled or
 * SelectedVariant is written back into the same event object and published as a
 * SettingsEventsItemChangedMessage carrying this item and the event. An event with at least one
 * variant behaves as a single choice among its variants; otherwise it is a plain switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.Core.Messages;

namespace Meldabex.Core.ViewModels.Cabinet.Settings.Events
{
    public class SettingsEventsItemViewModel : MvxViewModel
    {
        /// <summary>
        /// Held by reference and changed in place by OnDataChanged, so whoever owns the event list
        /// sees every edit.
        /// </summary>
        private NotificationEvent _model;

        /// <summary>
        /// Fixed in the constructor: true only for a non-null, non-empty Variants list. It decides
        /// which event fields OnDataChanged writes.
        /// </summary>
        private bool _multiselect;
        public bool Multiselect => _multiselect;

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
                SetProperty(ref _enabled, value);
                OnDataChanged();
            }
        }

        private List<string> _variants;
        public List<string> Variants
        {
            get => _variants;
            set => SetProperty(ref _variants, value);
        }

        private string _selectedVariant;
        public string SelectedVariant
        {
            get => _selectedVariant;
            set
            {
                // Unlike SetProperty, this setter raises the change and publishes even when the
                // value is unchanged.
                _selectedVariant = value;
                RaisePropertyChanged(() => SelectedVariant);
                OnDataChanged();
            }
        }

        public SettingsEventsItemViewModel(NotificationEvent model)
        {
            _model = model;
            _multiselect = model.Variants?.Any() == true;

            if (_multiselect)
            {
                Variants = new List<string>(model.Variants.Select(t => t.Name));
                // Assigning through the setter runs OnDataChanged during construction. For
                // variants A(off), B(on), C(on), B is selected and C is switched off. If no
                // variant is on, the selection is null.
                SelectedVariant = model.Variants.FirstOrDefault(t => t.Enabled == true)?.Name;
            }
            else
            {
                Variants = new List<string>();
            }

            Name = model.Name.ToUpper();
            if (_model.Enabled != null)
            {
                // Writes the field directly, so building the item does not run OnDataChanged. A
                // null Enabled leaves the flag false.
                SetProperty(ref _enabled, _model.Enabled.Value);
            }
        }

        private void OnDataChanged()
        {
            if (Multiselect)
            {
                // Enables exactly the variants whose name equals SelectedVariant and disables the
                // rest. A null selection disables all of them.
                _model.Variants.ForEach(t => t.Enabled = t.Name == SelectedVariant);
            }
            else
            {
                _model.Enabled = Enabled;
            }

            Mvx.Resolve<IMvxMessenger>().Publish(new SettingsEventsItemChangedMessage(this, _model));
        }
    }
}
