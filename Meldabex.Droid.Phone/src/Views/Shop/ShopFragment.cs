/*
 * Shop screen: the shop layout bound to ShopViewModel, under a white status bar.
 */
using Meldabex.Core.ViewModels.Shop;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.Shop
{
    public class ShopFragment : MeldabexCommonFragment<ShopViewModel>
    {
        public ShopFragment() : base(Resource.Layout.shop)
        {
            StatusBarType = Enums.StatusBarType.White;
        }
    }
}
