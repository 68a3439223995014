/*
 * Single-choice quiz page: a tap reads the tapped answer's state, clears every answer, then sets
 * the tapped one to the opposite, so tapping the selected answer deselects all.
 */
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Quiz.Items;

namespace Meldabex.Core.ViewModels.Quiz.Pages
{
    public class QuizSingleSelectListVM : QuizBaseListVM
    {
        public QuizSingleSelectListVM(QuizQuestionModel model) : base(model) { }

        protected override void OnItemSelected(QuizAnswerItemVM obj)
        {
            var needSelected = !obj.Selected;

            Items.ForEach(t =>
            {
                t.Selected = false;
            });

            obj.Selected = needSelected;
        }
    }
}
