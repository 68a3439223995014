/*
 * Builds the address of the tickets site, adding a one-time token when a session is alive.
 * Services come from the MvvmCross IoC container on each call, and the language code is "ru" or
 * "eng" depending on the settings culture.
 */
using System;
using System.Threading.Tasks;
using ConnectionBase.Exceptions;
using MvvmCross;
using Meldabex.API;
using Meldabex.API.Services;
using Meldabex.Core.Services;

namespace Meldabex.Core.Helpers
	{
		public static class TicketsHelper
			{
				public static async Task<string> GetTicketsUrl(string buyTicketUrl = null, Action<Exception> onException = null,
					Action<ConnectionException> onConnectionException = null, bool ignoreException = true)
					{
						var sessionService = Mvx.IoCProvider.Resolve<ISessionService>();

						var language = AppSettings.SettingsCulture.IsRussianLanguage() ? "ru" : "eng";

						// With no live session, no token is requested: a null or empty
						// buyTicketUrl falls back to the tickets host, and any other value is
						// returned unchanged.
						if (!sessionService.Alive)
							return buyTicketUrl.IsNullOrEmtpy() ? ApiSettings.TicketsHost : buyTicketUrl;

						var authService = Mvx.IoCProvider.Resolve<IAuthService>();
						var token       = sessionService.Token;

						string ott = null;

						// Catch filters run in order: a ConnectionException goes to
						// onConnectionException when one is given; any other failure, or a
						// ConnectionException with no connection handler, goes to onException;
						// otherwise it is swallowed if ignoreException is true and rethrown if it
						// is false.
						try
							{
								ott = await authService.GetOneTimeToken(token, CancellationToken.None);
							}
						catch (ConnectionException connectionException) when (onConnectionException != null)
							{
								onConnectionException(connectionException);
							}
						catch (Exception exception) when (onException != null)
							{
								onException(exception);
							}
						catch (Exception) when (ignoreException) {}

						// After a handled or swallowed failure, ott is still null, so the URL is
						// formatted without a token.
						return ApiSettings.TicketsUrlFormat(language, ott, buyTicketUrl);
					}
			}
	}
