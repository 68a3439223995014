/*
 * Declares loading a quiz's questions by ID and sending the answers back, both cancellable.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
	public interface IQuizService
    {
		Task<List<QuizQuestionModel>> LoadQuiz(string id, CancellationToken token);
		Task SendQuiz(QuizResponceModel responceModel, CancellationToken token);
    }
}
