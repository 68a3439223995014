/*
 * Runs a quiz opened with a QuizBundle that supplies the quiz id. On Start it loads the questions
 * on a background task and builds one page view model per question type. It then tracks the
 * current page, its "n/total" indicator and the next-button label. The next command moves forward
 * only when the current page is valid; on the last page it gathers every page's answer and sends
 * them, closing on success. Load failures close the view, with an alert unless the error was a
 * connection error.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Meldabex.Core.Attributes;
using Meldabex.Core.Models;
using Meldabex.Core.Resources.Quiz;
using Meldabex.Core.ViewModels.Quiz.Pages;
using Meldabex.API.Models;
using Meldabex.API.Services;
using System.Linq;
using Meldabex.Core.Extentions;
using ConnectionBase.Exceptions;
using Meldabex.Core.Resources.Global;
using Acr.UserDialogs;
using Meldabex.Core.Models.Bundles;

namespace Meldabex.Core.ViewModels.Quiz
{
    [Deeplink("quiz")]
    public class QuizViewModel : BasePageViewModel
    {
        private string _quizID;

        private IMvxCommand _closeCommand;
        public IMvxCommand CloseCommand => _closeCommand ?? (_closeCommand = new MvxCommand(OnCloseCommandExecute));



        private IMvxCommand _nextOrSendCommand;

        public IMvxCommand NextOrSendCommand => _nextOrSendCommand ?? (_nextOrSendCommand = new MvxCommand(OnNextOrSendExecute));



        #region ----- Private fields -----

        private string _nextButtonTitle;
        private ObservableCollection<IQuizPageViewModel> _pages;
        private int _pageSelectedIndex;
        private string _pageIndicator;
        private bool _lastPage;
        private IQuizService _apiService;

        #endregion

        #region ----- Public Properties -----

        public string NextButtonTitle
        {
            get => _nextButtonTitle;
            set => SetProperty(ref _nextButtonTitle, value);
        }

        public ObservableCollection<IQuizPageViewModel> Pages
        {
            get => _pages;
            set => SetProperty(ref _pages, value);
        }

        /// <summary>
        /// Each set recomputes the indicator, last-page flag and button title, even when the value
        /// is unchanged.
        /// </summary>
        public int PageSelectedIndex
        {
            get => _pageSelectedIndex;
            set
            {
                SetProperty(ref _pageSelectedIndex, value);
                OnPageChanged();
            }
        }

        public string PageIndicator
        {
            get => _pageIndicator;
            set => SetProperty(ref _pageIndicator, value);
        }

        public bool LastPage
        {
            get => _lastPage;
            set => SetProperty(ref _lastPage, value);
        }


        /// <summary>
        /// The quiz service is resolved from the MvvmCross container on first use and then reused.
        /// </summary>
        public IQuizService ApiService => _apiService ?? (_apiService = Mvx.Resolve<IQuizService>());

        #endregion

        public QuizViewModel()
        {
            Pages = new MvxObservableCollection<IQuizPageViewModel>();

            PageSelectedIndex = 0;
        }

        private void InitFromBundle(QuizBundle bundle)
        {
            // A Default navigation type becomes a modal presentation; any other requested type is
            // kept.
            VmNavigationType = bundle.NavigationType == NavigationType.Default ? NavigationType.PresentModal : bundle.NavigationType;

            _quizID = bundle.Id;

        }

        private void OnNextOrSendExecute()
        {
            // Advancing needs at least one page and a valid current page; otherwise the command
            // does nothing.
            if (Pages?.Any() == true && Pages[PageSelectedIndex].Valid())
            {
                // Before the last index the page advances, which refreshes the indicator through
                // the setter; on the last page the answers are sent instead.
                if (PageSelectedIndex < Pages.Count - 1)
                {
                    PageSelectedIndex++;
                }
                else
                {
                    SendData();
                }
            }
        }

        private void OnPageChanged()
        {
            // Example: index 2 of 5 pages shows "3/5"; at index 4, LastPage becomes true and the
            // button shows the send label.
            PageIndicator = $"{PageSelectedIndex + 1}/{Pages.Count()}";
            LastPage = PageSelectedIndex + 1 == Pages.Count();
            NextButtonTitle = PageSelectedIndex + 1 == Pages.Count() ? QuizResources.SendData : QuizResources.NextQuestion;
        }


        private async Task SendData()
        {
            Loading = true;

            try
            {
                var model = new QuizResponceModel()
                {
                    Id = _quizID,
                    Answers = new List<QuizResponceAnswerModel>()
                };

                // Answers are collected in page order, one per page.
                Pages.ForEach(p => model.Answers.Add(p.GetAnswer()));

                await ApiService.SendQuiz(model, OnUnbindCTS.Token);

                // The view closes only after a successful send; after an exception it stays open
                // once the handler has run.
                Close(this);
            }
            catch (ConnectionException cEx)
            {
                OnConnectionException(cEx);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            // Loading is cleared on every path, because all exceptions are caught above.
            Loading = false;
        }

        private async Task LoadContent()
        {
            Loading = true;

            try
            {
                var questions = await ApiService.LoadQuiz(_quizID, OnUnbindCTS.Token);

                // A null or empty question list counts as a failure and closes the quiz with an
                // alert.
                if (!questions.IsNullOrEmpty())
                {
                    InitPages(questions);
                }
                else
                {
                    LoadingFaild(true);
                }
            }
            catch (ConnectionException cEx)
            {
                // Connection errors go to the connection handler and close without a further
                // alert; other errors close with one.
                OnConnectionException(cEx);
                LoadingFaild(false);
            }
            catch (Exception ex)
            {
                OnException(ex);
                LoadingFaild(true);
            }

            Loading = false;
        }

        private async Task LoadingFaild(bool needToShowAlert)
        {
            // The alert is shown only while the view model is active; the quiz closes either way.
            if (needToShowAlert && IsActive)
            {
                await UserDialogs.AlertAsync(GlobalResources.FailToLoadData);
            }

            Close(this);
        }


        private void InitPages(List<QuizQuestionModel> questions)
        {
            // Replacing the collection and resetting the index to 0 updates the bindings and the
            // indicator for the new pages.
            Pages = new ObservableCollection<IQuizPageViewModel>(questions.Select(t => SetupItem(t)).ToList());
            PageSelectedIndex = 0;
            OnPageChanged();
        }

        private IQuizPageViewModel SetupItem(QuizQuestionModel model)
        {
            // SelectSingle and SelectSingleCommented both use the single-choice page; a type not
            // listed here yields null.
            switch (model.Type)
            {
                case QuizQuestionModel.QuizQuestionType.SelectText:
                    {
                        return new QuizTextVM(model);
                    }
                case QuizQuestionModel.QuizQuestionType.SelectSingle:
                case QuizQuestionModel.QuizQuestionType.SelectSingleCommented:
                    {
                        return new QuizSingleSelectListVM(model);
                    }
                case QuizQuestionModel.QuizQuestionType.SelectMultiple:
                    {
                        return new QuizMultiSelectListVM(model);
                    }
            }
            return null;
        }

        private void OnCloseCommandExecute()
        {
            Close(this);
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // The raw bundle data is copied into SaveBundle before the typed bundle is read.
            this.SaveBundle = new MvxBundle(parameters.Data);
            var data = parameters.ReadAs<QuizBundle>();
            InitFromBundle(data);
        }

        #region ----- Life Cycle -----

        public override void Start()
        {
            base.Start();

            // Loading runs on a thread-pool task, so Start returns without waiting for the
            // network.
            Task.Run(LoadContent);
        }

        public override void Unbind()
        {
            base.Unbind();
        }
        #endregion

    }
}
