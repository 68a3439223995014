/*
 * Backs a bindable text field with a validity flag that other code can clear.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Frames
{
    public class TextFieldFrame : MvxViewModel
    {
        private string _text;
        public string Text
        {
            get => _text;
            set
            {
                _text = value;                
                RaisePropertyChanged(() => Text);

                // Any edit marks the field valid again, so an error shown after validation
                // disappears as soon as the text changes.
                IsValid = true;
            }
        }

        bool _isValid = true;
        public bool IsValid
        {
            get => _isValid;
            set
            {
                _isValid = value;
                RaisePropertyChanged(() => IsValid);
            }
        }
    }
}
