namespace Meldabex.API.Models
{
    public class BestPlayer
    {
        public string Id { get; set; }

        public string FullName { get; set; }

        public string PhotoPreviewUrl { get; set; }

        /// <summary>
        /// The count of goals, assists or tackles, as text.
        /// </summary>
        public string Actions { get; set; }

        public int Order { get; set; }
    }
}
