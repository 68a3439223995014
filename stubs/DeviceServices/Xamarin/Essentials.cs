// Stand-in for Xamarin.Essentials (its device calls throw on plain net10.0): written from this app's callers.
using System.Threading.Tasks;
using DeviceServices;

namespace Xamarin.Essentials
{
    /// <summary>
    /// No browser here: the page is recorded in DeviceLog.
    /// </summary>
    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            DeviceLog.Record("browser", uri);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// No share sheet here: the shared text is recorded in DeviceLog.
    /// </summary>
    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            DeviceLog.Record("share", string.Join(" | ", new[] { request.Title, request.Text, request.Uri }));
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }

        public string Text { get; set; }

        public string Uri { get; set; }
    }

    public static class Clipboard
    {
        public static Task SetTextAsync(string text)
        {
            DeviceLog.Record("clipboard", text);
            return Task.CompletedTask;
        }
    }
}
