using System.Collections.Generic;

namespace Meldabex.API.Models
{
    /// <summary>
    /// The user's answers to the quiz Id, one per question.
    /// </summary>
    public class QuizResponceModel
    {
        public string Id { get; set; }

        public List<QuizResponceAnswerModel> Answers { get; set; }
    }
}
