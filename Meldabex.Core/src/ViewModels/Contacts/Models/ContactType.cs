/*
 * Kinds of contact entries, from the online shop to the app download.
 */
namespace Meldabex.Core.ViewModels.Contacts.Models
{
    public enum ContactType
    {
        OnlineShop,
        ShopsOnMap,
        Stadium,
        Office,
        DownloadApp
    }
}
