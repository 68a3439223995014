/*
 * Declares a settable HasNotifications flag and a parameterless NotificationStateChanged method.
 */
namespace Meldabex.Droid.Phone.Views._base;

public interface IMeldabexCommonFragment
{
    bool HasNotifications { get; set; }

    void NotificationStateChanged();
}
