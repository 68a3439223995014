namespace Meldabex.Droid.Phone.Services.Implementation
{
    /// <summary>
    /// Sends the messenger's analytics messages to Google Analytics from the moment it is created;
    /// Setup creates it with the app.
    /// </summary>
    public interface IGANotificationsSubscriber
    {
    }
}
