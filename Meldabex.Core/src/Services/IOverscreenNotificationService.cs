/*
 * Shows and hides an overscreen notification, and raises OnClick when it is clicked.
 */
using System;

namespace Meldabex.Core.Services
{
	public interface IOverscreenNotificationService
	{
		void Show();
		void Hide();

		event EventHandler OnClick;
	}
}
