namespace Meldabex.Droid.Services.Implementation
{
    /// <summary>
    /// Sends the messenger's analytics messages to App Center from the moment it is created;
    /// Setup creates it with the app.
    /// </summary>
    public interface IMobileCenterNotificationsSubscriber
    {
    }
}
