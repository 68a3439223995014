using System.Collections.Generic;

namespace Meldabex.API.Models
{
    /// <summary>
    /// A filter category of the shops list. In a filter, Variants holds only the chosen variant.
    /// </summary>
    public class DiscountCategory
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public List<DiscountCategoriesVariant> Variants { get; set; }
    }
}
