using Acr.UserDialogs;
using MvvmCross;
using Meldabex.Core.Services;

namespace Meldabex.Droid.Phone.Services.Implementation
{
    /// <summary>
    /// Shows, on the next screen that appears, the text of a push that arrived as a popup while
    /// the app was open (MainActivity hands it over); each text is shown once.
    /// </summary>
    public class NotificationDialogService : INotificationDialogService
    {
        public string PendingText { get; set; }

        public void Show()
        {
            var text = PendingText;
            if (string.IsNullOrEmpty(text))
                return;

            PendingText = null;
            Mvx.IoCProvider.Resolve<IUserDialogs>().Alert(text);
        }
    }
}
