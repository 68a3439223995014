namespace Meldabex.API.Models
{
    /// <summary>
    /// A photo of a match or a person: PreviewPhotoUrl is the thumbnail, ImageUrl the full size.
    /// </summary>
    public class MediaPhoto
    {
        public string ImageUrl { get; set; }

        public string PreviewPhotoUrl { get; set; }
    }
}
