/*
 * Shared base for quiz pages whose answer is picked from a list. The constructor turns each answer
 * model into an item, and subclasses decide how a tap changes the selection. The base builds the
 * response and the validity check from the selected items.
 */
using MvvmCross.Commands;
using Meldabex.API.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldabex.Core.Extentions;
using Meldabex.Core.ViewModels.Quiz.Items;

namespace Meldabex.Core.ViewModels.Quiz.Pages
{
    public abstract class QuizBaseListVM : QuizBaseVM
    {
        private IMvxCommand _selectionChangedCommand;
        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand<QuizAnswerItemVM>(OnItemSelected));


        private List<QuizAnswerItemVM> _items;

        #region ----- Public Properties -----

        public List<QuizAnswerItemVM> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        #endregion

        public QuizBaseListVM(QuizQuestionModel model) : base(model)
        {
            // Items are flagged as multiselect only for the SelectMultiple question type.
            Items = new List<QuizAnswerItemVM>(model.Answers.Select(t => new QuizAnswerItemVM(t, model.Type == QuizQuestionModel.QuizQuestionType.SelectMultiple)));
        }

        protected abstract void OnItemSelected(QuizAnswerItemVM obj);

        public override QuizResponceAnswerModel GetAnswer()
        {
            var answers = new List<QuizResponceAnswerModel>();

            // A selected item counts only if it needs no text or its custom text is non-empty, so
            // a commented answer with empty text is left out; text is sent only for items that
            // allow it.
            Items.Where(p => p.Selected && (!p.AllowText || !p.CustomAnswer.IsNullOrEmpty()))
                 .ForEach(i =>
                 {
                     answers.Add(new QuizResponceAnswerModel { Id = i.Model.Id, Value = i.AllowText ? i.CustomAnswer : null });
                 });

            return new QuizResponceAnswerModel { Id = Model.Id, Values = answers };
        }

        public override bool Valid()
        {
            var selected = Items.Where(t => t.Selected);
            if (selected == null)
            {
                return false;
            }

            // Uses the same rule as GetAnswer, so the page is valid exactly when its response
            // would hold at least one answer.
            return selected.Any(p => !p.AllowText || !p.CustomAnswer.IsNullOrEmpty());
        }
    }
}
