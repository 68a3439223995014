/*
 * Free-text quiz page: the typed Value is sent as the answer, and the page is valid only when
 * Value is not null or empty.
 */
using Meldabex.Core.Extentions;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Quiz.Pages
{
    public class QuizTextVM : QuizBaseVM
    {
        private string _value;

        public string Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        public QuizTextVM(QuizQuestionModel model) : base(model) { }

        public override QuizResponceAnswerModel GetAnswer()
        {
            return new QuizResponceAnswerModel { Id = Model.Id, Value = Value };
        }

        public override bool Valid()
        {
            return !Value.IsNullOrEmpty();
        }
    }
}
