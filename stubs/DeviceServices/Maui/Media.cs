// Stand-in for Microsoft.Maui.Media (its device calls throw on plain net10.0): written from this app's callers.
using System.Threading.Tasks;
using DeviceServices;
using Microsoft.Maui.Storage;

namespace Microsoft.Maui.Media
{
    public interface IMediaPicker
    {
        Task<FileResult> PickPhotoAsync();
    }

    public static class MediaPicker
    {
        public static IMediaPicker Default { get; } = new NoGalleryMediaPicker();
    }

    /// <summary>
    /// No photo gallery here: the picker is recorded in DeviceLog and closes with nothing picked
    /// (null), as when the user cancels.
    /// </summary>
    internal class NoGalleryMediaPicker : IMediaPicker
    {
        public Task<FileResult> PickPhotoAsync()
        {
            DeviceLog.Record("photo", "pick photo -> cancel");
            return Task.FromResult<FileResult>(null);
        }
    }
}
