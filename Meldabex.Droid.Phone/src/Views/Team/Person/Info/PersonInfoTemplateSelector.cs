/*
 * Tells the grouping adapter which layout each row uses, with the layout resource id itself
 * serving as the view type, so GetItemLayoutId hands it back unchanged. Info blocks pick a layout
 * by their Type, and a single achievement item gets its own layout. Anything else, including an
 * info block whose Type has no case, falls through to the group header layout.
 */
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.ViewModels;
using Meldabex.Core.Resources.Team;
using Meldabex.Core.ViewModels.Team.Person.Models;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items.Achievements;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items.Biography;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items.News;
using Meldabex.Droid.Phone.Adapters.NestedViewModelGroupingAdapter;

namespace Meldabex.Droid.Phone.Views.Team.Person.Info
{
    public class PersonInfoTemplateSelector : INestedGroupMvxTemplateSelector
    {
        public int ItemTemplateId
        {
            get; set;
        }

        public int GetItemLayoutId(int fromViewType)
        {
            return fromViewType;
        }

        public int GetItemViewType(object forItemObject)
        {
            if (forItemObject is IPersonInfoItemVM info)
            {
                switch (info.Type)
                {
                    case PersonInfoType.Achievements:
                        return Resource.Layout.item_person_page_info_achievements;
                    case PersonInfoType.Biography:
                        return Resource.Layout.item_person_page_info_biography;
                    case PersonInfoType.Parameters:
                        return Resource.Layout.item_person_page_info_parameters;
                    case PersonInfoType.LatestNews:
                        return Resource.Layout.item_person_page_info_news;
                    default:
                        break;
                }
            }
            else if (forItemObject is PIAchievmentItemVM)
                return Resource.Layout.item_person_page_info_achievement;
            return Resource.Layout.item_group_header;
        }

		public bool IsHeader(int fromViewType)
        {
            // Every view type except the group header layout counts as a header here, so each info
            // block layout and the single achievement layout return true.
            return fromViewType != Resource.Layout.item_group_header;
        }
    }
}
