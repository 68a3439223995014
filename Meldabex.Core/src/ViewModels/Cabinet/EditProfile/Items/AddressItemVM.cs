/*
 * Defines one address row: a fixed Title labels it, and a bindable Text holds the editable value
 * that is read back on save.
 */
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Cabinet.EditProfile.Items
{
    public class AddressItemVM: MvxViewModel
    {
        public string Title { get; }

        private string _text;
        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        /// <summary>
        /// Text is assigned through SetProperty, so it already raises a notification during
        /// construction.
        /// </summary>
        public AddressItemVM(string title, string text)
        {
            Text = text;
            Title = title;
        }
    }
}
