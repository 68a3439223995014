/*
 * Lists event settings as rows drawn together as one rounded card. The base fragment inflates
 * Settings_Events. OnViewCreated attaches an adapter whose TuneHolderOnBind hook restyles each row
 * by its position, and SettingsEventsTemplateSelector picks a single-choice or multiselect layout
 * for each item.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Extensions;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using Meldabex.Core.ViewModels.Cabinet.Settings.Events;
using Meldabex.Droid.Phone.Base.Adapters;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.Cabinet.Settings.Events
{
	public class SettingsEventsFragment : MeldabexCommonFragment<SettingsEventsViewModel>
	{
		public SettingsEventsFragment() : base(Resource.Layout.Settings_Events)
		{
			StatusBarType = StatusBarType.White;
		}
		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			var recycler = view.FindViewById<MvxRecyclerView>(Resource.Id.recycler);
			recycler.Adapter = new MvxRecyclerAdapterWithHeaderAndFooter(BindingContext)
			{
				TuneHolderOnBind = (viewHolder, position) =>
				{
					var container = viewHolder.ItemView.FindViewById<LinearLayout>(Resource.Id.container);
					var separator = viewHolder.ItemView.FindViewById(Resource.Id.separator);
					var stubEndAdd = viewHolder.ItemView.FindViewById(Resource.Id.stubEndAdd);
					var stubEnd = viewHolder.ItemView.FindViewById(Resource.Id.stubEnd);
					var isFirst = position == 0;
					// If any link in the chain is null, the nullable comparison is false, so the
					// row is treated as not last.
					var isLast = recycler?.Adapter?.ItemsSource?.Count() - 1 == position;
					stubEnd.Visibility = isLast.ToInvertedVisibility();
					separator.Visibility = isFirst.ToVisibility();
					stubEndAdd.Visibility = isLast.ToVisibility();
					// A lone row gets all corners rounded, the first row a rounded top, the last
					// row a rounded bottom, and middle rows square corners. With three items,
					// positions 0, 1 and 2 get top, square and bottom.
					if (isLast && isFirst)
						container.SetBackgroundResource(Resource.Drawable.rounded_8_grey_all);
					else if (isFirst)
						container.SetBackgroundResource(Resource.Drawable.rounded_8_grey_top);
					else if (isLast)
						container.SetBackgroundResource(Resource.Drawable.rounded_8_grey_bottom);
					else
						container.SetBackgroundResource(Resource.Drawable.rounded_0_grey_0);
				}
			};
		}
	}
    public class SettingsEventsTemplateSelector : MvxTemplateSelector<SettingsEventsItemViewModel>
	{
		/// <summary>
		/// The view type is the layout resource id itself, so it is returned unchanged as the
		/// layout to inflate.
		/// </summary>
		public override int GetItemLayoutId(int fromViewType) => fromViewType;
		protected override int SelectItemViewType(SettingsEventsItemViewModel item) =>
			!item.Multiselect ? Resource.Layout.item_settings_events_item : Resource.Layout.item_settings_event_multiselect;
	}
}
