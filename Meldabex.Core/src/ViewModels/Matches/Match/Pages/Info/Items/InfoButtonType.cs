/*
 * Info buttons; Ticket, MeldabexTv and Stream alias Tickets, TV and Translations.
 */
namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Info.Items
{
    public enum InfoButtonType
    {
        Unknown,
        Tickets,
        Translations,
        TV,
        Radio,
        ChatBot,
        Ticket = Tickets,
        MeldabexTv = TV,
        Stream = Translations
    }
}
