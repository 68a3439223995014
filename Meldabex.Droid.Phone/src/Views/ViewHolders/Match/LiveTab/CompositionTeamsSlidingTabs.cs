/*
 * Shows the team composition section as sliding tabs, with one header and one content page per
 * CompositionTeamTabItemViewModel. CompositionTeamsSectionViewHolder creates a
 * MatchLiveTabCompositionTeamsTabsViewAdapter in DoInit and sets up the content RecyclerView. On
 * the first non-null data context it hands that adapter the view model's Items. The selected tab
 * is bound both ways to SelectedIndex without animation. The adapter only supplies two template
 * selectors, one for header holders and one for content holders, and both are keyed by the same
 * view model type.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Composition;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Teams;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Base.Controls.SlidingTabs;
using Meldabex.Droid.Phone.Listeners;
using Meldabex.Droid.Phone.Extensions;
using Android.Graphics;
using Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout;
using Android.Text.Style;
using Android.Text;
using Android.Text.Method;
using MvvmCross.Base;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.API.Models;
using AndroidX.Core.Widget;
using System;
using static Android.Content.Res.Resources;
using System.Linq.Expressions;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab
{
    public class CompositionTeamsSectionViewHolder : CardViewHolder<CompositionTeamsSectionViewModel>
    {
        #region Fields

        private SlidingTabsView contentSlidingTabsView;
        private MatchLiveTabCompositionTeamsTabsViewAdapter adapterSlidingView;
        /// <summary>
        /// Becomes true after the first non-null view model has supplied Items, and stays true for
        /// the life of this holder.
        /// </summary>
        private bool isInitialized;

        #endregion

        #region Constructor

        public CompositionTeamsSectionViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
            BindingContext.DataContextChanged += OnDataContextChanged;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Depends on DoInit having created adapterSlidingView. Once isInitialized is set, later
        /// data contexts, even a different view model, do not replace the items source.
        /// </summary>
        private void OnDataContextChanged(object sender, EventArgs e)
        {
            if (isInitialized || ViewModel == null) return;

            isInitialized = true;

            adapterSlidingView.ItemsSource = ViewModel.Items;
        }

        #endregion

        #region Protected methods

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            contentSlidingTabsView = view.FindViewById<SlidingTabsView>(Resource.Id.contentSlidingTabsView);
            // The chained assignment keeps a typed reference to the adapter in adapterSlidingView
            // while also installing it on the tabs view.
            contentSlidingTabsView.SourceAdapter =
                adapterSlidingView = new MatchLiveTabCompositionTeamsTabsViewAdapter((IMvxAndroidBindingContext)BindingContext);

            // Adds DisallowInterceptItemTouchListener to touches on the tab pages.
            contentSlidingTabsView.ContentRecyclerView.AddOnItemTouchListener(new DisallowInterceptItemTouchListener());

            var layoutParams = contentSlidingTabsView.ContentRecyclerView.LayoutParameters;
            // Makes the content pager wrap its content height instead of using the layout's value.
            layoutParams.Height = ViewGroup.LayoutParams.WrapContent;
            contentSlidingTabsView.ContentRecyclerView.LayoutParameters = layoutParams;
            contentSlidingTabsView.ContentRecyclerView.HasFixedSize = true;
            // Caches up to two off-screen pages before they are recycled.
            contentSlidingTabsView.ContentRecyclerView.SetItemViewCacheSize(2);

            view.FindViewById<TextView>(Resource.Id.titleTextView).Text = MatchesResources.MainComposition;
        }

        protected override void BindData()
        {
            base.BindData();

            using var viewSet = CreateBindingSet();

            // Index changes from the view model move the tabs without the scroll animation.
            viewSet.Bind(contentSlidingTabsView)
                .For(v => v.SelectedIndexWithoutAnimation)
                .To(vm => vm.SelectedIndex);
        }

        #endregion
    }

    /// <summary>
    /// Header and content both receive CompositionTeamTabItemViewModel items. The type is the same
    /// on both sides, so the selector chosen, not the item type, decides whether a tab header or a
    /// tab page is built.
    /// </summary>
    public class MatchLiveTabCompositionTeamsTabsViewAdapter : BaseSlidingTabsViewAdapter
    {
        #region Fields

        private readonly TemplateSelector headerTemplateSelector;
        private readonly TemplateSelector contentTemplateSelector;

        #endregion

        #region Constructor

        public MatchLiveTabCompositionTeamsTabsViewAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
            headerTemplateSelector = new TemplateSelector()
                .AddElement<CompositionTeamTabItemViewModel, CompositionTeamTabHeaderItemViewHolder>(
                    Resource.Layout.item_composition_team_tab_header_view);
            contentTemplateSelector = new TemplateSelector()
                .AddElement<CompositionTeamTabItemViewModel, CompositionTeamTabContentItemViewHolder>(
                    Resource.Layout.item_composition_team_tab_content_view);
        }

        #endregion

        #region Properties

        public override TemplateSelector HeaderRecyclerViewTemplateSelector => headerTemplateSelector;

        public override TemplateSelector ContentRecyclerViewTemplateSelector => contentTemplateSelector;

        #endregion
    }
}
