using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
    /// <summary>
    /// Each DiscountShopsType has its own lists under discount/{type number}/, e.g. discount/1/shops
    /// for the discount-card shops.
    /// </summary>
    public class DiscountService : BaseService, IDiscountService
    {
        #region -- Private helpers --

        private const string DISCOUNT_URL = "discount";

        private static string TypeUrl(DiscountShopsType type, string part)
            => $"{ApiSettings.HostWithVersion("v2")}{DISCOUNT_URL}/{(int)type}/{part}";

        #endregion

        #region -- Public constructors --

        public DiscountService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
            apiCache)
        {
        }

        #endregion

        #region -- IDiscountService implementation --

        /// <summary>
        /// The filter categories of one list, cached for an hour.
        /// </summary>
        public async Task<List<DiscountCategory>> LoadDiscountCategories(DiscountShopsType discountType)
        {
            return await Get<List<DiscountCategory>>(TypeUrl(discountType, "categories"), null, null, true, 3600);
        }

        /// <summary>
        /// One page of shops. The search text goes as searchText, and each chosen category as its id
        /// set to the name of its chosen variant (the only one in Variants). Cached for 10
        /// minutes.
        /// </summary>
        public async Task<List<DiscountShop>> LoadDiscountShops(DiscountShopsFilter filter)
        {
            var url = $"{TypeUrl(filter.ShopsType, "shops")}?offset={filter.Offset}&count={filter.Count}";
            if (!string.IsNullOrEmpty(filter.SearchText))
            {
                url += "&searchText=" + Uri.EscapeDataString(filter.SearchText);
            }

            foreach (var category in filter.Categories)
            {
                var variant = category.Variants.First();
                url += $"&{Uri.EscapeDataString(category.Id)}={Uri.EscapeDataString(variant.Name)}";
            }

            return await Get<List<DiscountShop>>(url, null, null, true, 600);
        }

        #endregion
    }
}
