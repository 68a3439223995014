/*
 * Loads two fixed HTML articles, the privacy policy and the stadium rules, from
 * ApiSettings.ArticlesHost through BaseService.Get. Both loads use the shared cache with the full
 * url as the key.
 */
using System;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
        /// <summary>
        /// Fixed articles from the articles host, cached for an hour.
        /// </summary>
        public class ArticleService : BaseService, IArticleService
        {
            #region -- Private helpers --
    
            /// <summary>
            /// Appended straight to ArticlesHost with no separator added.
            /// </summary>
            private const string PRIVACY_POLICY_URL = "articles/privacy_policy";
            private const string STADIUM_RULES_URL = "articles/stadium_rules";
    
            #endregion
    
            #region -- Public constructors --
    
            public ArticleService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
                apiCache)
            {
            }
    
            #endregion
    
            #region -- IArticleService implementation --
    
            public async Task<HtmlContent> LoadPrivacyPolicy()
            {
                // The positional arguments mean no tuning, no token, caching on and a 3600-second
                // lifetime. With no token, the caller cannot cancel this load.
                return await Get<HtmlContent>(ApiSettings.ArticlesHost + PRIVACY_POLICY_URL, null, null, true, 3600);
            }
    
            public async Task<HtmlContent> LoadStadiumRules()
            {
                return await Get<HtmlContent>(ApiSettings.ArticlesHost + STADIUM_RULES_URL, null, null, true, 3600);
            }
    
            #endregion
        }
}
