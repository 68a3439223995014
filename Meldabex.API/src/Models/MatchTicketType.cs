/*
 * Seven ticket states of a match, from NoTickets (0) to ButtonCommon (6).
 */
namespace Meldabex.API.Models
{
    public enum MatchTicketType
    {
        NoTickets,
        SingleTicket,
        MultipleTickets,
        SingleAbon,
        MultipleAbons,
        Online,
        ButtonCommon,
    }
}
