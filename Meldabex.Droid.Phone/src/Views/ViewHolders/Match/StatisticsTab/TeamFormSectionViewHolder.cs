/*
 * Shows the team form section: a tournament name and a vertical list of team rows. DoInit gives
 * the list an adapter that shares this holder's binding context, plus a selector that builds a
 * TeamFormItemViewHolder for each TeamFormItemViewModel. BindData then binds TournamentName and
 * the Items collection.
 */
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.Resources.Main;
using Meldabex.Core.ViewModels.Matches.Match.Items.Statistics.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout;
using Meldabex.Droid.Phone.Listeners;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.StatisticsTab
{
    public class TeamFormSectionViewHolder : CardViewHolder<TeamFormSectionViewModel>
    {
        #region Fields

        private TextView descitipionTextView;
        private BindableLinearLayout contentLinearLayout;

        #endregion

        #region Constructor

        public TeamFormSectionViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        #endregion

        #region Protected methods

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            descitipionTextView = view.FindViewById<TextView>(Resource.Id.descitipionTextView);
            contentLinearLayout = view.FindViewById<BindableLinearLayout>(Resource.Id.contentLinearLayout);

            // On every touch, lets the parent intercept touch events again and returns false so
            // the touch is not consumed here.
            contentLinearLayout.SetOnTouchListener(new ViewOnTouchListener((v, e) =>
            {
                v.Parent.RequestDisallowInterceptTouchEvent(false);
                return false;
            }));

            view.FindViewById<TextView>(Resource.Id.titleTextView).Text = MainResources.TeamForm;
            // The adapter uses the section's binding context so each row holder can bind to its
            // own item.
            contentLinearLayout.Adapter =
                new BindableLinearLayoutAdapter(view.Context, (IMvxAndroidBindingContext)BindingContext);
            contentLinearLayout.ItemTemplateSelector = new TemplateSelector()
                .AddElement<TeamFormItemViewModel, TeamFormItemViewHolder>(Resource.Layout.item_team_form_item_view);
        }

        protected override void BindData()
        {
            using var viewSet = CreateBindingSet();

            viewSet.Bind(descitipionTextView)
                .For(v => v.Text)
                .To(vm => vm.TournamentName);
            // Unlike a one-time assignment, this binding keeps the list in step when Items is
            // replaced on the view model.
            viewSet.Bind(contentLinearLayout)
                .For(v => v.ItemsSource)
                .To(vm => vm.Items);
        }

        #endregion
    }
}
