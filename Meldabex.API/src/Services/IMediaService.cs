/*
 * Declares photo and video news browsing in three steps per medium: list categories, page news in
 * a category by offset and count, then load one news item's content or full content by ID. Every
 * method takes a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
    public interface IMediaService
    {
        Task<List<Category>> LoadPhotoNewsCategories(CancellationToken token);
        Task<List<Category>> LoadVideoNewsCategories(CancellationToken token);
        Task<List<PhotoNews>> LoadPhotoNewsInCategory(string categoryId, int offset, int count, CancellationToken token);
        /// <summary>
        /// The Content and FullContent variants share a news ID parameter but return different
        /// model types.
        /// </summary>
        Task<PhotoNewsContent> LoadPhotoNewsContent(string newsId, CancellationToken cancellationToken);
        Task<PhotoNewsFullContent> LoadPhotoNewsFullContent(string newsId, CancellationToken cancellationToken);
        Task<List<VideoNews>> LoadVideoNewsInCategory(string categoryId, int offset, int count, CancellationToken token);
        Task<VideoNewsContent> LoadVideoNewsContent(string newsId, CancellationToken cancellationToken);
        Task<VideoNewsFullContent> LoadVideoNewsFullContent(string newsId, CancellationToken cancellationToken);
    }
}
