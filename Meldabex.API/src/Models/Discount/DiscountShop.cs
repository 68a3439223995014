using Meldabex.API.Services;

namespace Meldabex.API
{
    /// <summary>
    /// A shop of the discount or official-shops list. It sits in Meldabex.API because its
    /// view model imports only that namespace.
    /// </summary>
    public class DiscountShop
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string IconUrl { get; set; }

        /// <summary>
        /// May come without a scheme, e.g. "shop.example".
        /// </summary>
        public string WebSite { get; set; }

        public Coordinate Coordinates { get; set; }
    }
}
