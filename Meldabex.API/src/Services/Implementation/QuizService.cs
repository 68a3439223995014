using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
    /// <summary>
    /// A quiz's questions are the list at quiz/{id}/questions; the answers are posted beside them,
    /// to quiz/{id}/answers.
    /// </summary>
    public class QuizService : BaseService, IQuizService
    {
        #region -- Private helpers --

        private const string QUIZ_URL = "quiz";

        #endregion

        #region -- Public constructors --

        public QuizService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
            apiCache)
        {
        }

        #endregion

        #region -- IQuizService implementation --

        /// <summary>
        /// Cached for 10 minutes.
        /// </summary>
        public async Task<List<QuizQuestionModel>> LoadQuiz(string id, CancellationToken token)
        {
            return await Get<List<QuizQuestionModel>>($"{ApiSettings.HostWithVersion("v2")}{QUIZ_URL}/{id}/questions",
                null, token, true, 600);
        }

        /// <summary>
        /// The response model is the body as it is; its Id names the quiz.
        /// </summary>
        public async Task SendQuiz(QuizResponceModel responceModel, CancellationToken token)
        {
            await Post($"{ApiSettings.HostWithVersion("v2")}{QUIZ_URL}/{responceModel.Id}/answers",
                ToStringContent(responceModel), cancellationToken: token);
        }

        #endregion
    }
}
