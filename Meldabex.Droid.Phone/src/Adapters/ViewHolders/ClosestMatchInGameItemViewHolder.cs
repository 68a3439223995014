/*
 * A RecyclerView item holder for a match card in play: on top of the shared not-finished-match
 * holder it adds a watch-for-free button and a horizontal bindable list of events, bound to
 * ClosestMatchInGameItemVm. DoInit sets up the nested list and fixed red and blue colours on the
 * inherited date and time texts; BindData feeds the same hex values through
 * TourStyleTextColorValueConverter and binds the events, button texts, visibility and command.
 */
using System.Linq.Expressions;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters;
using Meldabex.Core.ViewModels.Main.Items.ClosestMatch;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Converters;
using Meldabex.Droid.Phone.Listeners;
using Meldabex.Droid.Phone.Views.Matches.Event;
using View = Android.Views.View;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders
{
    public class ClosestMatchInGameItemViewHolder : BaseNotFinishedMatchItemViewHolder
    {
        public ClosestMatchInGameItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }
        
        public View WatchForFreeButton { get; set; }
        public TextView WatchForTitle { get; set; }
        public TextView FreeTitle { get; set; }

        public MvxRecyclerView EventsRecyclerView { get; set; }
        

        /// <summary>
        /// Binding target for IsWatchForFreeStretchable: the bound value is not read, so every set,
        /// true or false, fixes the button height at 76dp; the cast expects a LinearLayout parent.
        /// </summary>
        public bool IsWatchForFreeStretchable
        {
            set
            {
                LinearLayout.LayoutParams layoutParams = WatchForFreeButton.LayoutParameters as LinearLayout.LayoutParams;
                layoutParams.Height = 76.DpToPx();
                WatchForFreeButton.LayoutParameters = layoutParams;
            }
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);
            EventsRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.EventsRecyclerView);
            // The nested adapter is built on this holder's BindingContext; BindData later points
            // the list's ItemsSource at Events.
            EventsRecyclerView.Adapter = new RecycleViewBindableAdapter(BindingContext);
            EventsRecyclerView.ItemTemplateSelector = new EventsTemplateSelector(true);
            // Horizontal and not reversed, so events line up left to right in one row.
            EventsRecyclerView.SetLayoutManager(new AndroidX.RecyclerView.Widget.LinearLayoutManager(Android.App.Application.Context, AndroidX.RecyclerView.Widget.LinearLayoutManager.Horizontal, false));
            EventsRecyclerView.AddOnItemTouchListener(new InnerRecyclerScrollFixItemTouchListener());
            // BindData passes these same hex values as parameters to the TextColor bindings.
            ClosestMatchDate.SetTextColor(Android.Graphics.Color.ParseColor("#E92701"));
            ClosestMatchTime.SetTextColor(Android.Graphics.Color.ParseColor("#009EE1"));

            WatchForFreeButton = view.FindViewById<View>(Resource.Id.watchForFreeButton);
            WatchForTitle = view.FindViewById<TextView>(Resource.Id.watchForTitle);
            FreeTitle = view.FindViewById<TextView>(Resource.Id.freeTitle);

        }

        protected override void BindData()
        {
            base.BindData();

            // The set applies its bindings when disposed at the end of the using block.
            using (var bindingSet = this.CreateBindingSet<ClosestMatchInGameItemViewHolder, ClosestMatchInGameItemVm>())
            {
                bindingSet.Bind(ClosestMatchDate)
                    .For("TextColor")
                    .To(vm => vm.TourStyle)
                    .WithConversion<TourStyleTextColorValueConverter>("#E92701");

                bindingSet.Bind(ClosestMatchTime)
                    .For("TextColor")
                    .To(vm => vm.TourStyle)
                    .WithConversion<TourStyleTextColorValueConverter>("#009EE1");

                bindingSet.Bind(WatchForFreeButton)
                    .For(v => v.BindClick())
                    .To(vm => vm.WatchForFreeCommand);

                // The button shows only while ShowWinlineTranslation is true; taps run
                // WatchForFreeCommand.
                bindingSet.Bind(WatchForFreeButton)
                    .For(v => v.BindVisible())
                    .To(vm => vm.ShowWinlineTranslation);

                bindingSet.Bind(WatchForTitle)
                    .For(v => v.BindText())
                    .To(vm => vm.WatchForTitle);

                bindingSet.Bind(FreeTitle)
                    .For(v => v.BindText())
                    .To(vm => vm.FreeTitle);

                bindingSet.Bind(MeldabexLogo)
                    .For(v => v.BindVisible())
                    .To(vm => vm.IsMeldabexLogoVisible);

                bindingSet.Bind(this)
                    .For(nameof(IsWatchForFreeStretchable))
                    .To(vm => vm.IsWatchForFreeStretchable);

                // Visibility follows HasEvents alone: with HasEvents true and Events empty, an
                // empty list is still shown.
                bindingSet.Bind(EventsRecyclerView)
                    .For(v => v.BindVisible())
                    .To(vm => vm.HasEvents);

                bindingSet.Bind(EventsRecyclerView)
                    .For(v => v.ItemsSource)
                    .To(vm => vm.Events);
            }
        }
    }
}
