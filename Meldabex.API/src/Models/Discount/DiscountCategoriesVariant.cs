/*
 * Carries only the name of one discount category variant.
 */
namespace Meldabex.API.Models
{
    public class DiscountCategoriesVariant
    {
        public string Name { get; set; }
    }
}
