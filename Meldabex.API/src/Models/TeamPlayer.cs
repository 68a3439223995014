using System.Collections.Generic;

namespace Meldabex.API.Models
{
    public class TeamPlayer
    {
        public string Id { get; set; }

        public string FullName { get; set; }

        public int? Number { get; set; }

        public int Position { get; set; }

        public string RoleName { get; set; }

        /// <summary>
        /// Base64 image.
        /// </summary>
        public string RoleIcon { get; set; }

        public string Photo { get; set; }

        public string PhotoUrl { get; set; }

        public string PhotoPreviewUrl { get; set; }

        public int? Age { get; set; }

        public string Birthdate { get; set; }

        public string Citizenship { get; set; }

        public string Height { get; set; }

        public string Weight { get; set; }

        public bool IsCaptain { get; set; }

        public bool IsOurTeamPlayer { get; set; }

        /// <summary>
        /// The rating this user gave; null until the user votes.
        /// </summary>
        public float? UserRating { get; set; }

        /// <summary>
        /// The mean of all users' ratings; null while nobody has voted.
        /// </summary>
        public float? AverageUserRating { get; set; }

        public List<Event> Events { get; set; }
    }
}
