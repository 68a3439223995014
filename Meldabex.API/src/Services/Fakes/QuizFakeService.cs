/*
 * Returns a fixed set of quiz questions and accepts quiz responses without acting on them, each
 * after a 900 ms pause, to satisfy IQuizService. LoadQuiz builds a new list on every call, so
 * changes a caller makes to one result do not show up in the next. SendQuiz neither stores nor
 * reads what it is given, so a later LoadQuiz returns the same four questions whatever was sent.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services.Fakes
{
    public class QuizFakeService : IQuizService
    {
        /// <summary>
        /// Neither id nor token is read, so every id yields the same questions. The delay is not
        /// given the token, so cancelling neither ends the wait early nor throws.
        /// </summary>
        public async Task<List<QuizQuestionModel>> LoadQuiz(string id, CancellationToken token)
        {
            await Task.Delay(900);

            // Four questions with Ids "1" to "4" cover MultiSelect, SingleSelect, Text and Rating
            // in that order. The Text question sets no Answers, so it keeps the model's default.
            // In the Rating question each Id is the title plus ten: Title "1" has Id "11" and
            // Title "10" has Id "20".
            return new List<QuizQuestionModel>
            {
                new QuizQuestionModel
                {
                    // Answer Ids are unique only inside one question. "11" to "15" appear again
                    // under questions 2 and 4, so an answer Id alone does not identify an answer
                    // across the quiz. "11" and "011" are different strings. IsCommented is set on
                    // six of the ten answers here: 11, 13, 15, 012, 013 and 015.
                    Id = "1",
                    Type = QuizQuestionModel.QuizQuestionType.MultiSelect,
                    Title = "Множественный выбор. Пожалуйста выберите одно значение или более...",
                    Answers = new List<QuizAnswerModel>
                    {
                        new QuizAnswerModel { Id = "11", Title = "Вариант 1", IsCommented = true },
                        new QuizAnswerModel { Id = "12", Title = "Вариант 2" },
                        new QuizAnswerModel { Id = "13", Title = "Вариант 3", IsCommented = true },
                        new QuizAnswerModel { Id = "14", Title = "Вариант 4" },
                        new QuizAnswerModel { Id = "15", Title = "Напишите ваш вариант", IsCommented = true },
                        new QuizAnswerModel { Id = "011", Title = "Вариант 1" },
                        new QuizAnswerModel { Id = "012", Title = "Вариант 2", IsCommented = true },
                        new QuizAnswerModel { Id = "013", Title = "Вариант 3", IsCommented = true },
                        new QuizAnswerModel { Id = "014", Title = "Вариант 4" },
                        new QuizAnswerModel { Id = "015", Title = "Напишите ваш вариант", IsCommented = true }
                    }
                },
                new QuizQuestionModel
                {
                    Id = "2",
                    Type = QuizQuestionModel.QuizQuestionType.SingleSelect,
                    Title = "Одиночный выбор. Пожалуйста выберите одно значение...",
                    Answers = new List<QuizAnswerModel>
                    {
                        new QuizAnswerModel { Id = "11", Title = "Вариант 1" },
                        new QuizAnswerModel { Id = "12", Title = "Вариант 2" },
                        new QuizAnswerModel { Id = "13", Title = "Вариант 3" },
                        new QuizAnswerModel { Id = "14", Title = "Вариант 4" },
                        new QuizAnswerModel { Id = "15", Title = "Напишите ваш вариант", IsCommented = true }
                    }
                },
                new QuizQuestionModel
                {
                    Id = "3",
                    Type = QuizQuestionModel.QuizQuestionType.Text,
                    Title = "Вариант с текстовым полем. Напишите чего-нибудь..."
                },
                new QuizQuestionModel
                {
                    Id = "4",
                    Type = QuizQuestionModel.QuizQuestionType.Rating,
                    Title = "Вариант с выбором одной оценки. Как вы оцениваете наш сервис?",
                    Answers = new List<QuizAnswerModel>
                    {
                        new QuizAnswerModel { Id = "11", Title = "1" },
                        new QuizAnswerModel { Id = "12", Title = "2" },
                        new QuizAnswerModel { Id = "13", Title = "3" },
                        new QuizAnswerModel { Id = "14", Title = "4" },
                        new QuizAnswerModel { Id = "15", Title = "5" },
                        new QuizAnswerModel { Id = "16", Title = "6" },
                        new QuizAnswerModel { Id = "17", Title = "7" },
                        new QuizAnswerModel { Id = "18", Title = "8" },
                        new QuizAnswerModel { Id = "19", Title = "9" },
                        new QuizAnswerModel { Id = "20", Title = "10" }
                    }
                },
            };
        }

        /// <summary>
        /// Waits 900 ms, again without the token, and then completes. It does not read
        /// responceModel, so it raises no exception for any input, null included.
        /// </summary>
        public async Task SendQuiz(QuizResponceModel responceModel, CancellationToken token)
        {
            await Task.Delay(900);
        }
    }
}
