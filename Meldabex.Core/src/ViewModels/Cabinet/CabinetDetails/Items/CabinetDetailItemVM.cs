/*
 * Defines a key-value list row; Value notifies bindings when reassigned, while Key is a plain
 * property.
 */
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Cabinet.CabinetDetails.Items
{
    public class CabinetDetailItemVM: MvxViewModel
    {
        public string Key { get; set; }

        private string _value;
        public string Value { get => _value; set => SetProperty(ref _value, value); }
    }
}
