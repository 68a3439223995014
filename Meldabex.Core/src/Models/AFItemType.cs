/*
 * Tells content items apart from advertisement items.
 */
namespace Meldabex.Core.Models
{
    public enum AFItemType
    {
        Content,
        Advertisement
    }
}
