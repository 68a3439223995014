/*
 * Sends a list of local notification models in one call.
 */
using System.Collections.Generic;
using Meldabex.API.Models.Notifications;

namespace Meldabex.Core.Services
{
	public interface ILocalNotificationService
	{
		void SendLocalNotifications(List<LocalNotificationModel> notifications);
	}
}
