/*
 * Holds one quiz answer choice for display: its title, whether it is selected, whether free text
 * may be typed, and that text, all bindable. The owning list page toggles Selected and later reads
 * Model, AllowText and CustomAnswer to build the response.
 */
using MvvmCross.ViewModels;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Quiz.Items
{
    public class QuizAnswerItemVM : MvxViewModel
    {
        private bool _selected;
        private string _title;
        private string _customAnswer;
        private bool _allowText;


        public QuizAnswerModel Model
        {
            get;
            private set;
        }

        public bool Selected
        {
            get => _selected;
            set => SetProperty(ref _selected, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public string CustomAnswer
        {
            get => _customAnswer;
            set => SetProperty(ref _customAnswer, value);
        }

        public bool AllowText  
        {
            get => _allowText;
            set => SetProperty(ref _allowText, value);
        }

        public bool Multiselect { get; set;}

        public QuizAnswerItemVM(QuizAnswerModel model, bool multiselect)
        {
            Multiselect = multiselect;
            Model = model;

            // Commented answers let the user type free text alongside the choice.
            AllowText = model.IsCommented;
            Title = model.Title;
        }
    }
}
