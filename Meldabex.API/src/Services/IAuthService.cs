using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
	/// <summary>
	/// The sign-in steps return a token string. SignUp and SocialDisconnect return nothing, so a
	/// fresh registration yields no token until a later step succeeds. SignUp's documented
	/// confirmation step is ActivatePhone, which is marked Obsolete, as is ActivateEmail. Every
	/// method takes a CancellationToken with no default value, unlike IBestPlayersService. Callers
	/// must handle the documented exceptions case by case. For example, NoEmailException from
	/// SocialAuth or GetOneTimeToken means registration must be completed with an email.
	/// </summary>
	public interface IAuthService
	{
        /// <summary>
        /// Этаб авторизации
        /// </summary>
        /// <exception cref="UserNotFoundException">
        /// Пользователь с указанными данными отсутствует в базе данных
        /// </exception>
		Task<string> SignIn(string identifier, string password, CancellationToken cancellationToken);

        /// <summary>
        /// Регистрация пользователя. После регистрации на телефон приходит код подтверждения
        /// Для верификации токена нужно использовать <see cref="ActivatePhone"/>
        /// </summary>
        Task SignUp(string email, string phone, string surname, string name, string middleName, string password, CancellationToken cancellationToken);

        /// <summary>
        /// Этап авторизации с помощью социальной сети
        /// </summary>
        /// <exception cref="UserRequirePhoneException">Требуется дорегистрация с указанием телефона</exception>
        /// <exception cref="NoEmailException">Требуется дорегистрация с указанием email</exception>
        /// <exception cref="PhoneConfirmationException">Требуется подтверждения кодом из смс (см. ActivatePhone)</exception>
        /// <exception cref="HashMatchException">Хэши токенов не совпадают</exception>
        /// <exception cref="ExpiredTokenException">Данный токен истек и обновить его невозможно (требуется перепройти этап авторизации)</exception>
        Task<string> SocialAuth(TwitterOAuth twitterOAuth, CancellationToken cancellationToken);

        /// <summary>
        /// Этап активации аакаунта путм подтверждения email'а
        /// </summary>
        /// <exception cref="NoEmailException">В указанном аккаунте нет указанного email</exception>
        /// <exception cref="InvalidOperationException">Ошибка активации Email</exception>
        /// <exception cref="HashMatchException">Неверный код активации Email</exception>
		[System.Obsolete("Хост https://oauth.club.example/api/v2/ больше недоступен")]
		Task<string> ActivateEmail(string code, string email, CancellationToken cancellationToken);

        /// <summary>
        /// Этап активации аакаунта путм подтверждения телефона
        /// </summary>
        /// <exception cref="NoPhoneException">В указанном аккаунте нет указанного телефона</exception>
        /// <exception cref="InvalidOperationException">Ошибка активации телефона</exception>
        /// <exception cref="HashMatchException">Неверный код активации телефона</exception>
        [System.Obsolete("Хост https://oauth.club.example/api/v2/ больше недоступен")]
		Task<string> ActivatePhone(string code, string phone, CancellationToken cancellationToken);

        /// <summary>
        /// Отвязка социальной сети
        /// </summary>
        /// <exception cref="ActivationException">Требуется подтверждение аккаунта, под которым производится отвязка</exception>
        /// <exception cref="WrongTokenException">Токен для отвязки не тот, который был показан на этапе авторизации</exception>
        /// <exception cref="NoEmailException">У аккаунта, под которым производится отвязка, нет email</exception>
        /// <exception cref="NoPhoneException">У аккаунта, под которым производится отвязка, нет телефона</exception>
        Task SocialDisconnect(SocialNet social, CancellationToken cancellationToken);

        /// <summary>
        /// Этап авторизации к API с учетной запиью в ПЛУС
        /// </summary>
        /// <param name="authToken">Полученный при входе в ПЛУС authToken</param>
        /// <param name="cancellationToken">Токен отмены запроса</param>
        /// <exception cref="NoEmailException"> Требуется дорегистрация с указанием Email</exception>
        /// <exception cref="OmnichanelException">Email или телефон указанные в профиле соц-сети заняты</exception>
        Task<string> GetOneTimeToken(string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// Этап получения пользовательского токена для авторизации к API (По схеме SSO)
        /// </summary>
        Task<string> GetAccessToken(string code, string codeVerifier, string clientId, CancellationToken cancellationToken);
        /// <summary>
        /// This overload takes a network token plus a SocialType (Facebook, Vkontakte, Twitter or
        /// Google) instead of a TwitterOAuth object. It lists no exceptions of its own; the
        /// TwitterOAuth overload lists the phone, email, confirmation, hash and expiry cases a
        /// social login can raise. Overloads are chosen by argument count and types.
        /// </summary>
        Task<string> SocialAuth(string token, SocialType socialType, CancellationToken cancellationToken);

        /// <summary>
        /// Этап получения access_token из ссылки, полученной при авторизации через почту Google
        /// </summary>
        Task<string> GetGoogleAccessToken(string code, CancellationToken cancellationToken);
        /// <summary>
        /// Этап получения access_token по токену социальной сети (provider: "google", ...)
        /// </summary>
        Task<string> GetAccessTokenBySocial(string token, string provider, CancellationToken cancellationToken);

    }
}
