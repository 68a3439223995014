/*
 * Holds one flag for whether the user has tickets.
 */
namespace Meldabex.API.Models
{
    public class UserTicketsInfo
    {
        public bool HasTickets { get; set; }
    }
}
