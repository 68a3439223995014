using System.Threading.Tasks;
using Android.Webkit;
using Meldabex.Core.Services;

namespace Meldabex.Droid.Phone.Services.Implementation
{
    /// <summary>
    /// Clears the web views' cookies, so the next web sign-in starts without the old session.
    /// </summary>
    public class WebService : IWebService
    {
        public Task ClearCookies()
        {
            CookieManager.Instance.RemoveAllCookies(null);
            CookieManager.Instance.Flush();
            return Task.CompletedTask;
        }
    }
}
