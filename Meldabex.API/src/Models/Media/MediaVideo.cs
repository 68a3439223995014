/*
 * Describes one video item: id, title, preview photo, video link and publication time with its
 * offset.
 */
using System;

namespace Meldabex.API.Models
{
    public class MediaVideo
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string PreviewPhotoUrl { get; set; }

        public string VideoUrl { get; set; }

        public DateTimeOffset PublicationDate { get; set; }
    }
}
