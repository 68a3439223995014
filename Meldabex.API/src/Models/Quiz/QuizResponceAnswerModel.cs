using System.Collections.Generic;

namespace Meldabex.API.Models
{
    /// <summary>
    /// The answer to a question (Id is the question's id): Value holds typed text, Values the
    /// chosen answers (each with the answer's id and its text, if any).
    /// </summary>
    public class QuizResponceAnswerModel
    {
        public string Id { get; set; }

        public string Value { get; set; }

        public List<QuizResponceAnswerModel> Values { get; set; }
    }
}
