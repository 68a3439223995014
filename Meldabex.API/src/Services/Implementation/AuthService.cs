using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Newtonsoft.Json;
using Meldabex.API.Models;
using Meldabex.API.Models.UserModels;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
        /// <summary>
        /// Tokens are asked of the pass host's token endpoint as a form, one grant per way of
        /// signing in. Every token call returns the value the session puts in the Authorization
        /// header: the token type and the access token, e.g. "Bearer abc". Registration,
        /// activation, social disconnect and the one-time token go to AuthHost. Nothing is cached.
        /// </summary>
        public class AuthService : BaseService, IAuthService
        {
            #region -- Private helpers --
    
            private const string TOKEN_URL = "/token";
            private const string REGISTER_URL = "register";
            private const string ACTIVATE_EMAIL_URL = "activate/email";
            private const string ACTIVATE_PHONE_URL = "activate/phone";
            private const string SOCIAL_DISCONNECT_URL = "user/social/disconnect";
            private const string ONE_TIME_TOKEN_URL = "ott";
    
            /// <summary>
            /// The token endpoint's answer.
            /// </summary>
            private class TokenResponse
            {
                [JsonProperty("access_token")]
                public string AccessToken { get; set; }
    
                [JsonProperty("token_type")]
                public string TokenType { get; set; }
            }
    
            private class OneTimeTokenResponse
            {
                [JsonProperty("ott")]
                public string Ott { get; set; }
            }
    
            #endregion
    
            #region -- Public constructors --
    
            public AuthService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
                apiCache)
            {
            }
    
            #endregion
    
            #region -- IAuthService implementation --
    
            public Task<string> SignIn(string identifier, string password, CancellationToken cancellationToken)
            {
                return RequestToken(new Dictionary<string, string>
                {
                    ["grant_type"] = "password",
                    ["username"] = identifier,
                    ["password"] = password,
                    ["client_id"] = ApiSettings.ClientId
                }, cancellationToken);
            }
    
            public async Task SignUp(string email, string phone, string surname, string name, string middleName,
                string password, CancellationToken cancellationToken)
            {
                await Post(ApiSettings.AuthHost + REGISTER_URL,
                    ToStringContent(new
                    {
                        email = email,
                        phone = phone,
                        surname = surname,
                        name = name,
                        middleName = middleName,
                        password = password
                    }),
                    cancellationToken: cancellationToken);
            }
    
            /// <summary>
            /// TwitterOAuth carries no fields yet, so only the network is named.
            /// </summary>
            public Task<string> SocialAuth(TwitterOAuth twitterOAuth, CancellationToken cancellationToken)
            {
                return RequestToken(new Dictionary<string, string>
                {
                    ["grant_type"] = "social",
                    ["provider"] = ProviderName(SocialType.Twitter),
                    ["client_id"] = ApiSettings.ClientId
                }, cancellationToken);
            }
    
            public async Task<string> ActivateEmail(string code, string email, CancellationToken cancellationToken)
            {
                var response = await Post<TokenResponse>(ApiSettings.AuthHost + ACTIVATE_EMAIL_URL,
                    ToStringContent(new { code = code, email = email }), cancellationToken: cancellationToken);
                return ToHeaderValue(response);
            }
    
            public async Task<string> ActivatePhone(string code, string phone, CancellationToken cancellationToken)
            {
                var response = await Post<TokenResponse>(ApiSettings.AuthHost + ACTIVATE_PHONE_URL,
                    ToStringContent(new { code = code, phone = phone }), cancellationToken: cancellationToken);
                return ToHeaderValue(response);
            }
    
            public async Task SocialDisconnect(SocialNet social, CancellationToken cancellationToken)
            {
                await Post(ApiSettings.AuthHost + SOCIAL_DISCONNECT_URL, ToStringContent(social),
                    cancellationToken: cancellationToken);
            }
    
            /// <summary>
            /// The session's token goes in the body; the answer's "ott" field is the one-time token.
            /// </summary>
            public async Task<string> GetOneTimeToken(string authToken, CancellationToken cancellationToken)
            {
                var response = await Post<OneTimeTokenResponse>(ApiSettings.AuthHost + ONE_TIME_TOKEN_URL,
                    ToStringContent(new { authToken = authToken }), cancellationToken: cancellationToken);
                return response?.Ott;
            }
    
            /// <summary>
            /// Exchanges the code from the login page's redirect, with the PKCE verifier whose
            /// challenge that page was opened with.
            /// </summary>
            public Task<string> GetAccessToken(string code, string codeVerifier, string clientId,
                CancellationToken cancellationToken)
            {
                return RequestToken(new Dictionary<string, string>
                {
                    ["grant_type"] = "authorization_code",
                    ["code"] = code,
                    ["code_verifier"] = codeVerifier,
                    ["client_id"] = clientId,
                    ["redirect_uri"] = ApiSettings.RedirectUrl
                }, cancellationToken);
            }
    
            public Task<string> SocialAuth(string token, SocialType socialType, CancellationToken cancellationToken)
            {
                return GetAccessTokenBySocial(token, ProviderName(socialType), cancellationToken);
            }
    
            /// <summary>
            /// Trades a social network's token (provider "google", "facebook", "vkontakte" or
            /// "twitter") for the app's token.
            /// </summary>
            public Task<string> GetAccessTokenBySocial(string token, string provider, CancellationToken cancellationToken)
            {
                return RequestToken(new Dictionary<string, string>
                {
                    ["grant_type"] = "social",
                    ["provider"] = provider,
                    ["token"] = token,
                    ["client_id"] = ApiSettings.ClientId
                }, cancellationToken);
            }
    
            /// <summary>
            /// The code comes from the sign-in link sent by Google mail; there is no PKCE verifier
            /// for it.
            /// </summary>
            public Task<string> GetGoogleAccessToken(string code, CancellationToken cancellationToken)
            {
                return RequestToken(new Dictionary<string, string>
                {
                    ["grant_type"] = "authorization_code",
                    ["provider"] = ProviderName(SocialType.Google),
                    ["code"] = code,
                    ["client_id"] = ApiSettings.ClientId,
                    ["redirect_uri"] = ApiSettings.RedirectUrl
                }, cancellationToken);
            }
    
            private async Task<string> RequestToken(Dictionary<string, string> form, CancellationToken cancellationToken)
            {
                var response = await Post<TokenResponse>(ApiSettings.PassHost + TOKEN_URL,
                    new FormUrlEncodedContent(form), cancellationToken: cancellationToken);
                return ToHeaderValue(response);
            }
    
            /// <summary>
            /// "Bearer abc" for token type Bearer and access token abc; without a type, the access
            /// token alone; without an access token, null.
            /// </summary>
            private static string ToHeaderValue(TokenResponse response)
            {
                if (string.IsNullOrEmpty(response?.AccessToken))
                    return null;
                return string.IsNullOrEmpty(response.TokenType)
                    ? response.AccessToken
                    : $"{response.TokenType} {response.AccessToken}";
            }
    
            /// <summary>
            /// Named by a switch because Fb and Vk share their values with Facebook and Vkontakte,
            /// so the enum's own name of a value is not fixed.
            /// </summary>
            private static string ProviderName(SocialType socialType) => socialType switch
            {
                SocialType.Facebook => "facebook",
                SocialType.Vkontakte => "vkontakte",
                SocialType.Twitter => "twitter",
                SocialType.Google => "google",
                _ => string.Empty
            };
    
            #endregion
        }
}
