/*
 * Fetches lists of media photos and media videos asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.Core.Services
{
    public interface IMediaContentDataProvider
    {
        Task<List<MediaPhoto>> GetPhotos();
        Task<List<MediaVideo>> GetVideos();
    }
}
