namespace Meldabex.API.Models
{
    public class Achievement
    {
        public string Title { get; set; }

        /// <summary>
        /// The date as display text.
        /// </summary>
        public string DateName { get; set; }

        /// <summary>
        /// Base64 image.
        /// </summary>
        public string Icon { get; set; }
    }
}
