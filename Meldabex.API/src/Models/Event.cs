/*
 * Describes one match event: its type, the team side, the minute and added minute, text and icon,
 * goal and timeline flags, and an Instagram photo and author.
 */
namespace Meldabex.API.Models
{
    public class Event
    {
        public EventType EventType { get; set; }

        public EventTeamType TeamType { get; set; }

        public int Minute { get; set; }

        public int AdditionalMinute { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Base64 image.
        /// </summary>
        public string Icon { get; set; }

        public bool IsGoal { get; set; }

        public bool ShowOnTimeline { get; set; }

        public string InstagramPhotoUrl { get; set; }

        public string InstagramAuthor { get; set; }
    }
}
