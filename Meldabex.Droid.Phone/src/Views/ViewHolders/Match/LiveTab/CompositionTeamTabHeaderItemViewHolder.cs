/*
 * Renders the title of one team tab in the composition sliding tabs. It binds Title to a TextView,
 * and through IHeaderTabViewHolder it shows selection by switching the text between full white and
 * white with alpha 0.4.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Composition;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.SlidingTabs;
using MvvmCross.Platforms.Android.Binding;
using Meldabex.Droid.Phone.Extensions;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab
{
    public class CompositionTeamTabHeaderItemViewHolder : CardViewHolder<CompositionTeamTabItemViewModel>, IHeaderTabViewHolder
    {
        #region Fields

        private TextView titleTextView;

        #endregion

        #region Constructor

        public CompositionTeamTabHeaderItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        #endregion

        #region Implmentation

        /// <summary>
        /// For example, the selected tab gets plain white text, while every other tab gets
        /// Color.White.WithAlpha(0.4f).
        /// </summary>
        public void UpdateUI(bool isSelected)
        {
            var textColorRes = isSelected ? Color.White : Color.White.WithAlpha(0.4f);

            titleTextView.SetTextColor(textColorRes);
        }

        #endregion

        #region Protected methods

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
        }

        protected override void BindData()
        {
            using var viewSet = CreateBindingSet();

            viewSet.Bind(titleTextView)
                .For(v => v.Text)
                .To(vm => vm.Title);
        }

        #endregion
    }
}
