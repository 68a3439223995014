/*
 * Second button kinds on the closest match item; NoButton aliases None.
 */
namespace Meldabex.Core.ViewModels.Main.Items.ClosestMatch
{
    public enum SecondButtonType
    {
        None,
        BuyTickets,
        Translation,
        NoButton = None
    }
}
