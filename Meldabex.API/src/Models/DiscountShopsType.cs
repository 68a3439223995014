namespace Meldabex.API.Models
{
    /// <summary>
    /// CompanyStores is 0, so an unset field defaults to CompanyStores.
    /// </summary>
    public enum DiscountShopsType
    {
        CompanyStores,
        DiscountShops,

        /// <summary>
        /// Shops on the map with no discount filter.
        /// </summary>
        None,

        // Other names for the two lists above: one value each.
        OFFICIAL_SHOP = CompanyStores,
        DiscountCard = DiscountShops
    }
}
