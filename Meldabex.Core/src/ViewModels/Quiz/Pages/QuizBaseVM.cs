/*
 * Common base for a quiz page: stores the question model, exposes its title as the bindable
 * Question, and requires each page type to produce its response answer and report whether it may
 * be submitted.
 */
using MvvmCross.ViewModels;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Quiz.Pages
{
    public abstract class QuizBaseVM : MvxViewModel, IQuizPageViewModel
    {
        private string _question;
        private QuizQuestionModel _model;

        #region ----- Public Properties -----

        public string Question
        {
            get => _question;
            set => SetProperty(ref _question, value);
        }

        public QuizQuestionModel Model => _model;

        #endregion

        public QuizBaseVM(QuizQuestionModel model)
        {
            _model = model;

            Question = _model.Title;
        }


        public abstract QuizResponceAnswerModel GetAnswer();
        public abstract bool Valid();
    }
}
