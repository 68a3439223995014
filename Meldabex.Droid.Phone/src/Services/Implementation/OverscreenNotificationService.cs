using System;
using DeviceServices;
using Meldabex.Core.Services;

namespace Meldabex.Droid.Phone.Services.Implementation
{
    /// <summary>
    /// The popup button shown over every screen; a tap on it (PerformClick) raises OnClick.
    /// Nothing is drawn here: showing and hiding are recorded in DeviceLog.
    /// </summary>
    public class OverscreenNotificationService : IOverscreenNotificationService
    {
        public event EventHandler OnClick;

        public bool IsShown { get; private set; }

        public void Show()
        {
            IsShown = true;
            DeviceLog.Record("popup", "shown");
        }

        public void Hide()
        {
            IsShown = false;
            DeviceLog.Record("popup", "hidden");
        }

        public void PerformClick()
        {
            if (IsShown)
                OnClick?.Invoke(this, EventArgs.Empty);
        }
    }
}
