using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using Meldabex.Core.Models;
using Meldabex.Core.ViewModels;

namespace Meldabex.Droid.Phone.Adapters
{
    /// <summary>
    /// Template selector of a feed with AdFox banners mixed in: advertisement items get the banner
    /// layout, every other item the feed's own BaseItemId. Layout ids serve as view types.
    /// </summary>
    public class AdFoxTemplateSelector : MvxTemplateSelector<IAdFoxViewModel>
    {
        public int BaseItemId { get; set; }

        public override int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }

        protected override int SelectItemViewType(IAdFoxViewModel forItemObject)
        {
            return forItemObject?.ItemType == AFItemType.Advertisement ? Resource.Layout.banner_frame_item : BaseItemId;
        }
    }
}
