/*
 * Quiz pages expose their question, check whether they are valid and build an answer model.
 */
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Quiz
{
    public interface IQuizPageViewModel
    {
        QuizQuestionModel Model { get; }
        bool Valid();
        QuizResponceAnswerModel GetAnswer();
    }
}
