/*
 * Shared base for match centre tab holders. DoInit finds the list and the "no information" label,
 * then gives the list a bindable adapter and the row selector from the subclass. BindData binds
 * the items and shows the label only while IsAvailableItems is false. Subclasses can add bindings
 * by overriding BindData and calling the base first, as the Live tab does. ScrollToTop depends on
 * DoInit having set the list.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.Matches.Match.Items.Abstract;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Converters;
using Meldabex.Droid.Phone.Views.Matches.Match;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match
{
    /// <summary>
    /// Content of a match centre tab that lists its blocks in one list, with the rows
    /// CreateItemTemplateSelector gives; the "no information" text shows while the tab has none.
    /// </summary>
    public abstract class MatchItemsTabViewHolder<TViewModel> : CardViewHolder<TViewModel>, IMatchBottomTab where TViewModel : BaseMatchTabViewModel<BaseViewModel>
    {
        private TextView noInformationTextView;

        protected MatchItemsTabViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        public Func<bool> CanScroll { get; set; }

        protected MvxRecyclerView ContentRecyclerView { get; private set; }

        /// <summary>
        /// Called once, from DoInit, after the adapter has been set.
        /// </summary>
        protected abstract IMvxTemplateSelector CreateItemTemplateSelector();

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            ContentRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.contentRecyclerView);
            noInformationTextView = view.FindViewById<TextView>(Resource.Id.noInformationTextView);

            // The adapter shares the holder's binding context, cast to the Android interface it
            // requires.
            ContentRecyclerView.Adapter = new RecycleViewBindableAdapter((IMvxAndroidBindingContext)BindingContext);
            ContentRecyclerView.ItemTemplateSelector = CreateItemTemplateSelector();
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();

            set.Bind(ContentRecyclerView).For(v => v.ItemsSource).To(vm => vm.Items);
            // The converter inverts the flag, so the label is visible exactly when
            // IsAvailableItems is false.
            set.Bind(noInformationTextView).For(v => v.BindVisible()).To(vm => vm.IsAvailableItems).WithConversion<InvertedBoolValueConverter>();
        }

        public void ScrollToTop()
        {
            // Jumps to the first row without animating; ContentRecyclerView is null until DoInit
            // has run.
            ContentRecyclerView.ScrollToPosition(0);
        }
    }
}
