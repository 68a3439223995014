/*
 * Registers a push token for the device and can resend the token.
 */
using System.Threading.Tasks;

namespace Meldabex.Core.Services
{
	public interface IPushNotificationsService
	{
        Task RegisterDeviceForPushNotificatons(string pushToken);

        Task ResendToken();
	}
}
