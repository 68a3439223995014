/*
 * Opens a link in the system browser through Xamarin.Essentials without awaiting the returned
 * task.
 */
using Xamarin.Essentials;
using Meldabex.API.Models;

namespace Meldabex.Core.Services.Implementation
{
    public class SocialService : ISocialService
    {
        public void OpenLink(string link, SocialType type)
        {
            Browser.OpenAsync(link);
        }
    }
}
