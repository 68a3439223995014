using Android.Graphics;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Items.Abstract;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.SlidingTabs;
using Meldabex.Droid.Phone.Extensions;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match
{
    /// <summary>
    /// Title of one match centre tab (Live, Composition, Statistics). The sliding tabs control
    /// calls UpdateUI whenever the selection changes.
    /// </summary>
    public class MatchTabViewHolder : CardViewHolder<BaseMatchTabViewModel>, IHeaderTabViewHolder
    {
        private TextView titleTextView;

        public MatchTabViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        public void UpdateUI(bool isSelected)
        {
            // A tab that is not selected is dimmed to 40%, as the media tab titles are.
            titleTextView.SetTextColor(isSelected ? Color.Black : Color.Black.WithAlpha(0.4f));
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
