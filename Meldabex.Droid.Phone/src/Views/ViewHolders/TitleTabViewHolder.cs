using System;
using System.Linq.Expressions;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.SlidingTabs;
using Meldabex.Droid.Phone.Extensions;

namespace Meldabex.Droid.Phone.Views.ViewHolders
{
    /// <summary>
    /// Black title of one tab in a sliding tabs header; Title names the view model's title. The
    /// sliding tabs control calls UpdateUI whenever the selection changes.
    /// </summary>
    public abstract class TitleTabViewHolder<TViewModel> : CardViewHolder<TViewModel>, IHeaderTabViewHolder where TViewModel : MvxNotifyPropertyChanged
    {
        private TextView titleTextView;

        protected TitleTabViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        protected abstract Expression<Func<TViewModel, string>> Title { get; }

        public void UpdateUI(bool isSelected)
        {
            // A tab that is not selected is dimmed to 40%.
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

            set.Bind(titleTextView).For(v => v.Text).To(Title);
        }
    }
}
