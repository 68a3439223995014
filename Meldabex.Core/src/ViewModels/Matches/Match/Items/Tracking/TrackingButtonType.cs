/*
 * Tracking button kinds: TV, radio and push notifications.
 */
namespace Meldabex.Core.ViewModels.Matches.Match.Items.Tracking
{
    public enum TrackingButtonType
    {
        TV,
        Radio,
        PushNotifications
    }
}
