using Android.Graphics;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Composition;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.SlidingTabs;
using Meldabex.Droid.Phone.Extensions;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.CompositionTab
{
    /// <summary>
    /// Team title in the header strip of the line-ups tab. The selectable header adapter calls
    /// UpdateUI with whether this team's panel is the selected one.
    /// </summary>
    public class CompositionTabTeamTabHeaderItemViewHolder : CardViewHolder<CompositionTeamTabItemViewModel>, IHeaderTabViewHolder
    {
        private TextView titleTextView;

        public CompositionTabTeamTabHeaderItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        public void UpdateUI(bool isSelected)
        {
            // The team not selected is dimmed to 40% white.
            titleTextView.SetTextColor(isSelected ? Color.White : Color.White.WithAlpha(0.4f));
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();

            set.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
        }
    }
}
