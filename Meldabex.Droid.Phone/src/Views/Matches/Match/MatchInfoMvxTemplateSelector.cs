/*
 * Chooses the row layout for each match-info item: event items get a photo layout when they carry
 * a photo URL and a plain event layout otherwise. The chosen layout resource id is also the view
 * type, so it maps straight back to a layout.
 */
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Info.Items;

namespace Meldabex.Droid.Phone.Views.Matches.Match
{
    public class MatchInfoMvxTemplateSelector : MvxTemplateSelector<MvxViewModel>
    {
        public override int GetItemLayoutId(int fromViewType)
        {
            // The view type is the layout resource id returned by SelectItemViewType, so no lookup
            // is needed.
            return fromViewType;
        }

        protected override int SelectItemViewType(MvxViewModel item)
        {
            switch (item)
            {
                case EventItemVM eventitem:

                    if (!eventitem.PhotoUrl.IsNullOrEmpty())
                        return Resource.Layout.item_matchinfo_event_photo;

                    return Resource.Layout.item_matchinfo_event;

            }

            // Any item that is not an EventItemVM gets -1 rather than a layout id.
            return -1;
        }
    }
}
