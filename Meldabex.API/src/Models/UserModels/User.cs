using System;
using System.Collections.Generic;

namespace Meldabex.API.Models
{
    /// <summary>
    /// The signed-in user's profile. The consent flags are null when the user never set them.
    /// </summary>
    public class User
    {
        public string Name { get; set; }

        public string Surname { get; set; }

        public string MiddleName { get; set; }

        public string Nickname { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public string PhotoUrl { get; set; }

        public DateTimeOffset? Birthdate { get; set; }

        public string Country { get; set; }

        public string City { get; set; }

        public string Street { get; set; }

        public string Index { get; set; }

        public bool? EmailsAllowed { get; set; }

        public bool? SmsAllowed { get; set; }

        public bool? PushEnabled { get; set; }

        /// <summary>
        /// False when unlinking a social network would leave no way to sign in.
        /// </summary>
        public bool DisconnectAllowed { get; set; }

        public List<SocialNet> Socials { get; set; }
    }
}
