/*
 * Shows a notification dialog; nothing is passed in or returned.
 */
namespace Meldabex.Core.Services
{
	public interface INotificationDialogService
	{
		void Show();
	}
}
