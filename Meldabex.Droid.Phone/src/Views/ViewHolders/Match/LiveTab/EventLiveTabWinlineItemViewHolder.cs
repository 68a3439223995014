/*
 * Styles a card row that has no bindings, giving its root view a border drawn with
 * new_yellowWinLine.
 */
using Android.Graphics;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Extensions;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab
{
    public class EventLiveTabWinlineItemViewHolder : CardViewHolder<EventItemViewModel>
    {
        public EventLiveTabWinlineItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
            // Applied once at construction with sizes 12 dp and 0, which suits a recycled holder
            // because the style never changes per item.
            view.AddBorder(
                SystemExtentionMethods.DpToPx(12),
                0,
                Color.Transparent,
                Resource.Color.new_yellowWinLine.ToColor());
        }
    }
}
