/*
 * Shows a person's info page as one list in which each info block of the page view model is a
 * section, with the block itself as the section's header row. OnCreateView inflates the bound
 * layout. OnViewCreated then installs the grouping adapter, with PersonInfoTemplateSelector
 * choosing row layouts, and gives it two hooks. PrepareInnerRecycler gives each new achievements
 * holder its grid. PrepareBiography runs on each header bind: it fills the biography text and cuts
 * long text to 240 characters, adding a styled link whose tap runs the view model's expand
 * command.
 */
using MvvmCross.DroidX.RecyclerView;
using AndroidX.RecyclerView.Widget;
using System;
using System.Linq;
using AndroidX.Core.Content;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.ViewModels;
using Meldabex.Droid.Phone.Adapters.NestedViewModelGroupingAdapter;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items.Achievements;
using Meldabex.Droid.Phone.Base.Wrappers;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items.Biography;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Widget;
using Meldabex.Core.ViewModels.Team.Person.Pages;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info;
using Meldabex.Droid.Phone.Combiner;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items.News;
using Meldabex.Core.ViewModels.Team.Person.Models;
using Meldabex.Core.Resources.Team;
using Meldabex.Droid.Phone.Views._base;
using Android.Views;
using Android.OS;
using Fragment = AndroidX.Fragment.App.Fragment;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Meldabex.Droid.Phone.Views.Team.Person.Info
{
    public class PersonInfoFragment : MvxFragment<PersonInfoPageViewModel>, ICustomMvxFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
         Bundle savedInstanceState)
        {
            // The binding context has to exist before BindingInflate, or the layout's bindings
            // have nothing to attach to.
            this.EnsureBindingContextIsSet(inflater);

            return this.BindingInflate(Resource.Layout.item_person_page_info, null);
        }

        public PersonInfoFragment()
        {
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            var recycler = view.FindViewById<MvxRecyclerView>(Resource.Id.recycler);
            // Each block is a section; only the news block has rows of its own (its news), so the
            // paging that the list's end starts loads more of them.
            recycler.Adapter = new NestedVMGroupingPagingMvxRecyclerAdapter(ViewModel,
                (source) => (source as MvxObservableCollection<IPersonInfoItemVM>)
                    .Select(t => (t as PersonInfoNewsItemVM)?.Items as System.Collections.IEnumerable ?? new object[0]).ToList(),
                new PersonInfoTemplateSelector(), BindingContext)
            {
                // The hooks below run at different times: the first once per created view holder,
                // the second on each bind of a section header, so biography text is rebuilt
                // whenever that row is rebound.
                ReloadOnAllItemsSourceSets = true,
                TuneViewHolderOnCreate = PrepareInnerRecycler,
                TuneSectionHeaderOnBind = PrepareBiography
            };
        }

        /// <summary>
        /// Only the achievements block holds a nested recycler. It gets a vertical, non-reversed
        /// grid with 3 columns when the IsLargeSize resource is true and 2 otherwise, set once per
        /// holder rather than on every bind.
        /// </summary>
        private void PrepareInnerRecycler(RecyclerView.ViewHolder viewHolder, int viewTypeId)
        {
            if (viewTypeId == Resource.Layout.item_person_page_info_achievements)
            {
                var recycler = viewHolder.ItemView.FindViewById<MvxRecyclerView>(Resource.Id.recyclerAchievements);
                recycler.SetLayoutManager(new GridLayoutManager(Context, Resources.GetBoolean(Resource.Boolean.IsLargeSize) ? 3 : 2, LinearLayoutManager.Vertical, false));
            }
        }

        private void PrepareBiography(bool first, bool last, RecyclerView.ViewHolder viewHolder)
        {
            if (viewHolder.ItemViewType == Resource.Layout.item_person_page_info_biography)
            {
                var vm = (viewHolder as MvxRecyclerViewHolder)?
                    .DataContext as PersonInfoBiographyItemVM;
                var label = viewHolder.ItemView.FindViewById<TextView>(Resource.Id.biography);
                // LinkMovementMethod is what lets the more link's clickable span, and any links in
                // the HTML, react to taps; it is set even when no view model is bound.
                label.Clickable = true;
                label.MovementMethod = LinkMovementMethod.Instance;

                if (vm != null)
                {
                    var formatted = Html.FromHtml(vm.BiographyHtml);
                    // Example: a 100-character biography is shown whole and marked Expanded, so
                    // later binds skip the cut; a 500-character one, not yet expanded, shows its
                    // first 240 characters. Length counts the parsed text, not the raw markup.
                    if (vm.Expanded || formatted.Length() < 240)
                    {
                        label.TextFormatted = (formatted);
                        vm.Expanded = true;
                    }
                    else
                    {
                        SpannableStringBuilder ssb = new SpannableStringBuilder(formatted.SubSequence(0, 240));
                        ssb.Append("...");
                        var str = TeamResources.PersonBiographyMore;
                        var more = new SpannableString(str);
                        // The 14 sp size is converted to pixels with the display metrics, since
                        // AbsoluteSizeSpan takes a pixel value. Each span covers the whole more
                        // string with exclusive bounds, so text added after it does not take on
                        // its style.
                        more.SetSpan(new AbsoluteSizeSpan((int)TypedValue.ApplyDimension(
                            ComplexUnitType.Sp, 14, Context.Resources.DisplayMetrics)), 0, more.Length(),
                            SpanTypes.ExclusiveExclusive);
                        more.SetSpan(new ForegroundColorSpan(new Color(ContextCompat.GetColor(Context, Resource.Color.text_blue))),
                            0, more.Length(), SpanTypes.ExclusiveExclusive);
                        more.SetSpan(new SpannableStringValueCombiner.CustomTypefaceSpan(Helpers.FontHelper.Futura()),
                            0, more.Length(), SpanTypes.ExclusiveExclusive);
                        // Tapping the link only runs ExpandCommand; the label text is redone when
                        // this hook runs again on a later bind.
                        more.SetSpan(new ClickableSpanWrapper(() =>
                        {
                            if (vm is not null)
                                vm.ExpandCommand?.Execute();
                        })
                        { 
                            ShowUnderline = false 
                        }, 
                            0, more.Length(), SpanTypes.ExclusiveExclusive);
                        ssb.Append(more);
                        label.TextFormatted = (ssb);
                    }
                }
            }
        }
    }
}
