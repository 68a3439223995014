namespace Meldabex.API.Models
{
    /// <summary>
    /// One offered answer; IsCommented lets the user add own text to it.
    /// </summary>
    public class QuizAnswerModel
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public bool IsCommented { get; set; }
    }
}
