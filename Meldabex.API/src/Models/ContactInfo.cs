namespace Meldabex.API.Models
{
    /// <summary>
    /// Contacts of the stadium or the club office; empty fields are left out of the page.
    /// </summary>
    public class ContactInfo
    {
        public string Title { get; set; }

        public string PhotoPreviewUrl { get; set; }

        public string Address { get; set; }

        public string Phone { get; set; }

        public string WorkTime { get; set; }

        public string Email { get; set; }
    }
}
