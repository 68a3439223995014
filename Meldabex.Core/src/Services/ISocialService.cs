/*
 * Opens a link for a given social network type.
 */
using Meldabex.API.Models;

namespace Meldabex.Core.Services
{
    public interface ISocialService
    {
        void OpenLink(string link, SocialType type);
    }
}
