/*
 * Declares loading discount categories for one shop type and loading shops that match a filter
 * object; neither call takes a cancellation token.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
    public interface IDiscountService
    {
        Task<List<DiscountCategory>> LoadDiscountCategories(DiscountShopsType discountType);
        Task<List<DiscountShop>> LoadDiscountShops(DiscountShopsFilter filter);
    }
}
