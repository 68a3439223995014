using System.Collections.Generic;

namespace Meldabex.API.Models
{
    /// <summary>
    /// Which shops to load: a page (Offset, Count) of one ShopsType, narrowed by search text
    /// and chosen categories.
    /// </summary>
    public class DiscountShopsFilter
    {
        public int Offset { get; set; }

        public int Count { get; set; }

        public string SearchText { get; set; }

        public DiscountShopsType ShopsType { get; set; }

        public List<DiscountCategory> Categories { get; set; }
    }
}
