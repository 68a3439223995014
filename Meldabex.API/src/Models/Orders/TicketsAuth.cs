namespace Meldabex.API.Models
{
    /// <summary>
    /// A one-time code appended to the ticket link so the ticket site signs the user in.
    /// </summary>
    public class TicketsAuth
    {
        public string Code { get; set; }
    }
}
