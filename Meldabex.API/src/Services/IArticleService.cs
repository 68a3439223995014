/*
 * Loads the privacy policy and the stadium rules asynchronously, each as HtmlContent.
 */
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
    public interface IArticleService
    {
        Task<HtmlContent> LoadPrivacyPolicy();

        Task<HtmlContent> LoadStadiumRules();
    }
}
