namespace Meldabex.Core.Models.Bundles
{
    using System.Collections.Generic;
    using Meldabex.API.Models;

    /// <summary>
    /// Скидка бандл
    /// </summary>
    public class DiscountBundle : BaseBundle
    {
        /// <summary>
        /// Тип дисконтной карты
        /// </summary>
        public DiscountShopsType DiscountType { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public DiscountBundle()
        {
            // Matches the optional parameter's default in the other constructor, so a bundle built
            // either way without a type reads OFFICIAL_SHOP rather than the enum's default value.
            DiscountType = DiscountShopsType.OFFICIAL_SHOP;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="navType">Навигация</param>
        /// <param name="discountType">Скидка</param>
        public DiscountBundle(NavigationType navType, DiscountShopsType discountType = DiscountShopsType.OFFICIAL_SHOP)
            : base(navType, new Dictionary<string, string> { ["DiscountType"] = ((int)discountType).ToString() })
        {
        }
    }
}
