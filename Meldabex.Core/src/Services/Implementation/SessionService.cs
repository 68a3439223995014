/*
 * Holds the signed-in session. The auth token is persisted to AppSettings and copied into the
 * shared ConnectionService Authorization header, and the loaded user is kept alongside it.
 * StartByToken sets the token before loading the user so the request carries it, and Finish clears
 * both. Every assignment of User or UserV2 publishes UserChangedMessage, including null on
 * sign-out.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using MvvmCross;
using MvvmCross.Logging;
using MvvmCross.Plugin.Messenger;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Messages;

namespace Meldabex.Core.Services.Implementation
{
    public class SessionService : ISessionService
    {
        internal const string AUTHORIZATION_HEADER = "Authorization";

        private UserV2 _currentUserV2;

        [Obsolete]
        private User _currentUser;

        private string _token;

        private IUserService _userService;
        public UserV2 UserV2
        {
            get => _currentUserV2;
            private set
            {
                _currentUserV2 = value;
                Messenger.Publish(new UserChangedMessage(this, value));
            }
        }

        [Obsolete]
        public User User
        {
            get => _currentUser;
            private set
            {
                _currentUser = value;
                Messenger.Publish(new UserChangedMessage(this, value));
            }
        }

        public string Token
        {
            get => _token;
            private set
            {
                _token = value;
                AppSettings.Token = value;
            }
        }

        /// <summary>
        /// A null or empty token means signed out.
        /// </summary>
        public bool Alive => !string.IsNullOrEmpty(Token);

        protected IMvxMessenger Messenger => Mvx.Resolve<IMvxMessenger>();
        protected IConnectionService ConnectionService => Mvx.Resolve<IConnectionService>();
        /// <summary>
        /// Only the user service is cached; the messenger and the connection service are resolved
        /// again on each access.
        /// </summary>
        protected IUserService UserService => _userService ?? (_userService = Mvx.Resolve<IUserService>());

        private void AddTokenToHeader(string token)
        {
            if (ConnectionService.Headers.ContainsKey(AUTHORIZATION_HEADER))
                ConnectionService.Headers.Remove(AUTHORIZATION_HEADER);

            // The header value is the raw token, with no scheme prefix added here.
            ConnectionService.Headers[AUTHORIZATION_HEADER] = token;
        }

        public async Task<bool> ChangeUserDataTo(User user, CancellationToken cancellationToken)
        {
            if (user == null)
                throw new ArgumentNullException(nameof(user));
            try
            {
                // User is replaced only after the server accepts the update; any exception leaves
                // it unchanged and the method returns false.
                await UserService.UpdateUser(user, cancellationToken);

                User = user;
            }
            catch
            {
                return false;
            }

            return true;
        }

        public async Task<bool> StartByToken(string token, CancellationToken cancellationToken)
        {
            if (token == null)
                throw new ArgumentNullException(nameof(token));

            // Token and header are set before loading the user so that LoadUserV2 is sent with the
            // new token.
            Token = token;
            AddTokenToHeader(token);

            try
            {
                UserV2 = await UserService.LoadUserV2(cancellationToken);
            }
            catch (ConnectionBase.Exceptions.ConnectionException e) when (e.Reason == RequestCancelReason.None)
            {
                // The server refused the token. Clearing the token here sets it to null, while
                // Finish uses an empty string. Both make Alive false.
                Token = null;
                ConnectionService.Headers.Remove(AUTHORIZATION_HEADER);
                return false;
            }
            catch (Exception ex)
            {
                // No answer (offline, timeout, cancelled): the token is kept.
                Mvx.Resolve<IMvxLog>().ErrorException("Fail load user data: ", ex);
            }

            // Also true when the user could not be loaded but the token was kept, so Alive stays
            // true.
            return true;
        }

        [Obsolete]
        public async Task LoadUser(CancellationToken cancellationToken)
        {
            try
            {
                // Errors are swallowed and the previous User is kept.
                User = await UserService.LoadUser(cancellationToken);
            }
            catch
            {
            }
        }

        public void Finish()
        {
            Token = string.Empty;
            if (ConnectionService.Headers.ContainsKey(AUTHORIZATION_HEADER))
                ConnectionService.Headers.Remove(AUTHORIZATION_HEADER);

            // Publishes UserChangedMessage with null so that listeners see the sign-out.
            UserV2 = null;
        }

        public async Task LoadUserV2(CancellationToken cancellationToken)
        {
            try
            {
                UserV2 = await UserService.LoadUserV2(cancellationToken);
            }
            catch (Exception ex)
            {
                // On failure the previous UserV2 is kept and no message is published.
                Mvx.Resolve<IMvxLog>().ErrorException("Fail load user data: ", ex);
            }
        }
    }
}
