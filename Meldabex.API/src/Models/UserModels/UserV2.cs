using System;

namespace Meldabex.API.Models
{
    /// <summary>
    /// The user as the pass host returns it (inside DataResponse).
    /// </summary>
    public class UserV2
    {
        public Guid Guid { get; set; }

        public string Name { get; set; }

        public string Surname { get; set; }

        public string Email { get; set; }

        public string PhotoUrl { get; set; }
    }
}
