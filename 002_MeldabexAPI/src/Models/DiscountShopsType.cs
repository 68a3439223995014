namespace Meldabex.API.Models
{
    /// <summary>
    /// CompanyStores is 0, so an unset field defaults to CompanyStores.
    /// </summary>
    public enum DiscountShopsType
    {
        CompanyStores,
        DiscountShops
    }
}
