/*
 * Registers the device's push token with the backend and attaches the current user's Guid. If
 * ISessionService is not yet registered in the Mvx container, the send is deferred through a
 * registration callback. The _awaitingSession flag keeps later calls from queuing more callbacks.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Logging;
using Meldabex.API.Services;

namespace Meldabex.Core.Services.Implementation
{
    public class PushNotificationsService : IPushNotificationsService
    {
        protected IPushService PushService => Mvx.Resolve<IPushService>();

        /// <summary>
        /// True only between queuing the callback and the deferred send finishing; calls made in
        /// that window return at once and their token is not sent.
        /// </summary>
        private bool _awaitingSession;

        public async Task RegisterDeviceForPushNotificatons(string pushToken)
        {
            if (_awaitingSession)
                return;

            if (Mvx.CanResolve<ISessionService>())
            {
                var sessionService = Mvx.Resolve<ISessionService>();
                await SendToken(sessionService, pushToken);
            }
            else
            {
                _awaitingSession = true;
                Mvx.CallbackWhenRegistered<ISessionService>(async (obj) =>
                {
                    await SendToken(obj, pushToken);
                    _awaitingSession = false;
                });
            }
        }

        private async Task SendToken(ISessionService session, string token)
        {
            try
            {
                // With no signed-in user the token is sent with Guid.Empty; failures are logged
                // and not rethrown, so callers never see them.
                await PushService.RegisterDevice(token, session.UserV2?.Guid ?? Guid.Empty);
            }
            catch (Exception e)
            {
                Mvx.Resolve<IMvxLog>().Error("Push token sending error:" + e.Message);
            }
        }

        public async Task ResendToken()
        {
            // Uses the token stored in AppSettings and resolves ISessionService directly, so it
            // needs the session service to be registered already.
            await SendToken(Mvx.Resolve<ISessionService>(), AppSettings.PushToken);
        }
    }
}
