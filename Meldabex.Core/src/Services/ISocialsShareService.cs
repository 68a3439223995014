/*
 * Takes a photo and posts it to Instagram with share text, and performs a Swarm check-in.
 */
using System.Threading.Tasks;

namespace Meldabex.Core.Services
{
    public interface ISocialsShareService
    {
        Task TakePhotoAndPostToInstagram(string shareText);

        void SwarmCheckIn();
    }
}
