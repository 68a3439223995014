using System.Collections.Generic;

namespace Meldabex.API.Models
{
    /// <summary>
    /// One question of a quiz. Answers is empty for a question answered with typed text.
    /// </summary>
    public class QuizQuestionModel
    {
        public string Id { get; set; }

        public QuizQuestionType Type { get; set; }

        public string Title { get; set; }

        public List<QuizAnswerModel> Answers { get; set; }

        /// <summary>
        /// SelectText is 0. Text, SingleSelect and MultiSelect are other names of SelectText,
        /// SelectSingle and SelectMultiple, so each pair is one value.
        /// </summary>
        public enum QuizQuestionType
        {
            SelectText,
            SelectSingle,
            SelectSingleCommented,
            SelectMultiple,
            Image,
            Video,
            ImageList,
            Rating,
            Text = SelectText,
            SingleSelect = SelectSingle,
            MultiSelect = SelectMultiple
        }
    }
}
