/*
 * Calls the account endpoints on ApiSettings.AuthHost (profile, activity, notification settings,
 * password, photo, card) and a few on the versioned and pass hosts, each as one inherited Get or
 * Post. GetCard post-processes the card response by stripping label words from the seat fields
 * with ClearWords. The Match alias selects the model type over
 * System.Text.RegularExpressions.Match, which the regex import would otherwise make ambiguous.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Match = Meldabex.API.Models.Match;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Newtonsoft.Json;
using Meldabex.API.Constants;
using Meldabex.API.Models;
using Meldabex.API.Models.Orders;
using Meldabex.API.Models.UserModels;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
        public class UserService : BaseService, IUserService
        {
            #region -- Private helpers --
    
            /// <summary>
            /// Reading and writing notification events share one path: LoadNotificationEvents uses
            /// Get, and UpdateNotificationEvents uses Post.
            /// </summary>
            private const string NOTIFICATION_EVENTS_GET_URL = "user/events";
            private const string NOTIFICATION_EVENTS_SET_URL = "user/events";
            private const string LOAD_USER_ACTIVITY_URL = "user/activity";
            /// <summary>
            /// The same path serves LoadUser through Get and UpdateUser through Post.
            /// </summary>
            private const string GET_USER_DATA_URL = "user/data";
            private const string SET_USER_DATA_URL = "user/data";
            private const string LOAD_PUBLIC_PROFILE_URL = "user";
            private const string CHANGE_PASSWORD_URL = "user/changepassword";
            private const string CHANGE_PHOTO = "user/photo";
            private const string LAST_VISITED_MATCHES = "lastVisitedMatches";
            private const string CARD = "user/card";
            private const string MERGED_ORDERS = "user/merged_orders";
            private const string USER_HAS_TICKETS = "user/has_tickets";
    
            #region -- Public constructors --
    
            public UserService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
                apiCache)
            {
            }
    
            #endregion
    
            #endregion
    
            #region -- IUserService implementation --
    
            public async Task<List<NotificationEvent>> LoadNotificationEvents(CancellationToken cancellationToken)
            {
                return await Get<List<NotificationEvent>>(ApiSettings.AuthHost + NOTIFICATION_EVENTS_GET_URL,
                    cancellationToken: cancellationToken);
            }
    
            public async Task UpdateNotificationEvents(List<NotificationEvent> events, CancellationToken cancellationToken)
            {
                await Post(ApiSettings.AuthHost + NOTIFICATION_EVENTS_SET_URL, ToStringContent(events),
                    cancellationToken: cancellationToken);
            }
    
            /// <summary>
            /// The nickname goes into the id query parameter and 600 fills the last Get slot, while
            /// the other user reads here pass only the token.
            /// </summary>
            public async Task<PublicProfile> LoadPublicProfile(string nickname, CancellationToken cancellationToken)
            {
                return await Get<PublicProfile>($"{ApiSettings.AuthHost}{LOAD_PUBLIC_PROFILE_URL}?id={nickname}",
                    null, cancellationToken, true, 600);
            }
    
            public async Task<User> LoadUser(CancellationToken cancellationToken)
            {
                return await Get<User>(ApiSettings.AuthHost + GET_USER_DATA_URL,
                    cancellationToken: cancellationToken);
            }
    
            public async Task<List<UserActivity>> LoadUserActivity(int offset, int count, CancellationToken cancellationToken)
            {
                return await Get<List<UserActivity>>($"{ApiSettings.AuthHost}{LOAD_USER_ACTIVITY_URL}?offset={offset}&count={count}",
                    cancellationToken: cancellationToken);
            }
    
            public async Task UpdateUser(User user, CancellationToken cancellationToken)
            {
                await Post(ApiSettings.AuthHost + SET_USER_DATA_URL,
                    ToStringContent(user), cancellationToken: cancellationToken);
            }
    
            public async Task ChangePassword(string oldPassword, string newPassword,
                CancellationToken cancellationToken)
            {
                await Post(ApiSettings.AuthHost + CHANGE_PASSWORD_URL,
                    ToStringContent(new {oldPassword = oldPassword, newPassword = newPassword}),
                    cancellationToken: cancellationToken);
            }
    
            /// <summary>
            /// Wraps the bytes in one multipart part named photo, with filename photo.jpg and type
            /// image/jpeg whatever the bytes hold.
            /// </summary>
            public async Task ChangePhoto(byte[] photoFile, CancellationToken cancellationToken)
            {
                var multiContent = new MultipartFormDataContent();
                var content = new ByteArrayContent(photoFile);
    
                // Content-Disposition is set by hand to give the form field its name, because the
                // part is added to the multipart body without a name argument.
                content.Headers.Add("Content-Disposition", "form-data; name=\"photo\"; filename=\"photo.jpg\"");
                content.Headers.Add("Content-Type", "image/jpeg");
    
                multiContent.Add(content);
                
                await Post(ApiSettings.AuthHost + CHANGE_PHOTO,
                    multiContent,
                    cancellationToken: cancellationToken);
            }
            
            /// <summary>
            /// Uses the v2 data host rather than AuthHost, sends profileId as the query, and passes
            /// no token.
            /// </summary>
            public async Task<List<Match>> LoadLastVisitedMatches(string profileId)
            {
                return await Get<List<Match>>($"{ApiSettings.HostWithVersion("v2")}{LAST_VISITED_MATCHES}?profileId={profileId}");
            }
    
            public async Task<UserCardModel> GetCard(CancellationToken cancellationToken)
            {
                // Because the chain is null-conditional, a missing level at any depth yields null,
                // so a card without subscriptions is returned untouched.
                UserCardModel result = await Get<UserCardModel>(ApiSettings.AuthHost + CARD, cancellationToken: cancellationToken);
    
                var abons = result?.Message?.BP?.Abons?.Abons;
                if (abons != null && abons.Any())
                {
                    // Cleans the four seat fields in place on each item, so the returned model
                    // carries the stripped values.
                    foreach (var abon in abons)
                    {
                        abon.Row = ClearWords(abon.Row);
                        abon.Block = ClearWords(abon.Block);
                        abon.Sector = ClearWords(abon.Sector);
                        abon.Seat = ClearWords(abon.Seat);
                    }
                }
                return result;
            }
    
            /// <summary>
            /// Removes the whole words Сектор, Блок, Ряд and Место in any letter case, then trims
            /// the ends; null or empty input is returned as is. For example, "Ряд 5 Место 3"
            /// becomes " 5  3" after the replacement and "5  3" after Trim, so the inner double
            /// space stays.
            /// </summary>
            private string ClearWords(string text)
            {
                if (String.IsNullOrEmpty(text))
                {
                    return text;
                }
    
                string[] wordsToRemove = { "Сектор", "Блок", "Ряд", "Место" };
                
                // The pattern joins the words as \bword\b alternatives, so a word embedded in a
                // longer one is kept; .NET's \b counts Cyrillic letters as word characters.
                text = Regex.Replace(text, @"\b" + String.Join(@"\b|\b", wordsToRemove) + @"\b", "", RegexOptions.IgnoreCase);
                
                text = text.Trim();
                
                return text;
            }
    
            [Obsolete("Хост https://oauth.club-site.example/api/v2/ больше недоступен")]
            public async Task<TicketsOrdersModel> GetMergedOrders(CancellationTokenSource cancellationTokenSource)
            {
                return null;
            }
    
            /// <summary>
            /// Not async: returns the Get task for the v2_2 host directly.
            /// </summary>
            public Task<UserTicketsInfo> GetUserHasTickets()
            {
                var host = ApiSettings.HostWithVersion("v2_2");
    
                return Get<UserTicketsInfo>(host + USER_HAS_TICKETS);
            }
    
            /// <summary>
            /// Unwraps the DataResponse envelope and returns only its Data; the path is appended to
            /// ApiSettings.PassHost with a leading slash.
            /// </summary>
            public async Task<UserV2> LoadUserV2(CancellationToken token)
            {
                var response = await Get<DataResponse<UserV2>>(ApiSettings.PassHost + "/api/user", cancellationToken: token);
    
                return response.Data;
            }
            #endregion
        }
}
