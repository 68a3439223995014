/*
 * Multi-choice quiz page where a tap toggles only the tapped answer, so any number of answers may
 * be selected.
 */
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Quiz.Items;

namespace Meldabex.Core.ViewModels.Quiz.Pages
{
    public class QuizMultiSelectListVM : QuizBaseListVM
    {
        public QuizMultiSelectListVM(QuizQuestionModel model) : base(model) { }

        protected override void OnItemSelected(QuizAnswerItemVM obj)
        {
            obj.Selected = !obj.Selected;
        }
    }
}
