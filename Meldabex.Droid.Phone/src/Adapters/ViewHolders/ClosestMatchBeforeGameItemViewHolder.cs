/*
 * A RecyclerView item holder for an upcoming match card: it builds on the shared
 * not-finished-match holder, looks up ticket, broadcast and freebet views in DoInit, and binds
 * them to ClosestMatchBeforeGameItemVm in BindData. Besides text, visibility and click bindings,
 * three setter-only properties act as binding targets that turn view-model values into direct view
 * changes: the time background, a relayout of the time text and the winline/freebet layout
 * parameters. ClosestMatchTime, ClosestMatchDate, WinlineKoefView, FreebetButton and MeldabexLogo
 * are inherited, and each override calls its base before its own steps.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using AndroidX.ConstraintLayout.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Main.Items.ClosestMatch;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Converters;
using View = Android.Views.View;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders
{
    public class ClosestMatchBeforeGameItemViewHolder : BaseNotFinishedMatchItemViewHolder
    {
        /// <summary>
        /// Hex colour passed as the converter parameter for the date text binding; DarkGreyColor
        /// plays the same role for the time text.
        /// </summary>
        private const string BlackColor = "#000000";
        private const string DarkGreyColor = "#ACACB1";

        public ClosestMatchBeforeGameItemViewHolder(View view, IMvxAndroidBindingContext context)
            : base(view, context)
        {
        }
        
        /// <summary>
        /// Views looked up by id in DoInit; each stays null until DoInit has run, and BindData
        /// binds to them.
        /// </summary>
        public View YourTicketsButtonsTopDivider { get; set; }
        public View BuyTicketsButtonsView { get; set; }
        public View BuyTicketsButtonsTopDivider { get; set; }
        public TextView BuyTicketsButton { get; set; }
        public TextView TranslationsButton { get; set; }
        public View WinlineFreebetSmall { get; set; }
        public TextView WinlineButtonSmall { get; set; }
        public View WinlineFreebetBig { get; set; }
        public TextView WinlineButtonBig { get; set; }

        /// <summary>
        /// Binding target for MatchTimeString: the incoming string is not stored, and each change
        /// only asks ClosestMatchTime to lay out again, so it is measured anew.
        /// </summary>
        public string MatchTime
        {
            set => ClosestMatchTime.RequestLayout();
        }

        /// <summary>
        /// Binding target for the view model's IsWinlineStretchable. The casts expect
        /// WinlineKoefView in a LinearLayout and FreebetButton in a ConstraintLayout, or the next
        /// line meets null. True gives weight 1 with height 0, so the height comes from the weight
        /// share, and bias 1 with a 32dp bottom margin on the freebet button; false gives weight 0,
        /// wrap-content height, bias 0 and a 9dp bottom margin.
        /// </summary>
        public bool IsWinlineStretchable
        {
            set
            {
                LinearLayout.LayoutParams winlineLayoutParams = WinlineKoefView.LayoutParameters as LinearLayout.LayoutParams;
                winlineLayoutParams.Weight = value ? 1 : 0;
                winlineLayoutParams.Height = value ? 0 : ViewGroup.LayoutParams.WrapContent;
                // Assigning LayoutParameters back triggers a new layout; editing the object alone
                // would not.
                WinlineKoefView.LayoutParameters = winlineLayoutParams;

                ConstraintLayout.LayoutParams freebetLayoutParams = FreebetButton.LayoutParameters as ConstraintLayout.LayoutParams;
                freebetLayoutParams.VerticalBias = value ? 1 : 0;
                // Start, top and end margins are passed back unchanged; only the bottom margin
                // switches.
                freebetLayoutParams.SetMargins(freebetLayoutParams.MarginStart, freebetLayoutParams.TopMargin, freebetLayoutParams.MarginEnd, value ? 32.DpToPx() : 9.DpToPx());
                FreebetButton.LayoutParameters = freebetLayoutParams;
            }
        }

        /// <summary>
        /// Binding target for TourStyle: Day gives the green rounded background, any other value
        /// the blue one. DoInit sets green before anything is bound.
        /// </summary>
        public TourStyle ClosestMatchTimeStyle
        {
            set
            {
                if (value == TourStyle.Day)
                {
                    ClosestMatchTime.SetBackgroundResource(Resource.Drawable.rounded_green_corners);
                }
                else
                {
                    ClosestMatchTime.SetBackgroundResource(Resource.Drawable.rounded_blue_corners);
                }
            }
        }
        /// <summary>
        /// After base setup, finds this layout's own views by id and styles the time text: 14sp,
        /// 10dp horizontal padding converted by DpToPx, no vertical padding.
        /// </summary>
        protected override void DoInit(View view)
        {
            base.DoInit(view);
            

            YourTicketsButtonsTopDivider = view.FindViewById<View>(Resource.Id.yourTicketsButtonsTopDivider);
            BuyTicketsButtonsView = view.FindViewById<View>(Resource.Id.buyTicketsButtonsView);
            BuyTicketsButtonsTopDivider = view.FindViewById<View>(Resource.Id.buyTicketsButtonsTopDivider);
            BuyTicketsButton = view.FindViewById<TextView>(Resource.Id.buyTicketsButton);
            TranslationsButton = view.FindViewById<TextView>(Resource.Id.translationsButton);
            WinlineFreebetSmall = view.FindViewById<View>(Resource.Id.winlineFreebetSmall);
            WinlineButtonSmall = view.FindViewById<TextView>(Resource.Id.winlineButtonSmall);
            WinlineFreebetBig = view.FindViewById<View>(Resource.Id.winlineFreebetBig);
            WinlineButtonBig = view.FindViewById<TextView>(Resource.Id.winlineButtonBig);
            
            ClosestMatchTime.SetBackgroundResource(Resource.Drawable.rounded_green_corners);
            ClosestMatchTime.SetTextSize(Android.Util.ComplexUnitType.Sp, 14);
            ClosestMatchTime.SetPadding(10.DpToPx(), 0, 10.DpToPx(), 0);
        }

        protected override void BindData()
        {
            base.BindData();

            // Bindings are collected in the set and applied by MvvmCross when the using block
            // disposes it.
            using (var bindingSet = this.CreateBindingSet<ClosestMatchBeforeGameItemViewHolder, ClosestMatchBeforeGameItemVm>())
            {
                bindingSet.Bind(this)
                    .For(nameof(ClosestMatchTimeStyle))
                    .To(vm => vm.TourStyle);

                // The date and the time colour bindings read the same TourStyle; only the
                // parameter differs, black for the date, dark grey for the time.
                bindingSet.Bind(ClosestMatchDate)
                    .For("TextColor")
                    .To(vm => vm.TourStyle)
                    .WithConversion<TourStyleTextColorValueConverter>(BlackColor);

                bindingSet.Bind(ClosestMatchTime)
                    .For("TextColor")
                    .To(vm => vm.TourStyle)
                    .WithConversion<TourStyleTextColorValueConverter>(DarkGreyColor);

                // MatchTimeString drives two targets: the MatchTime setter, which forces a
                // relayout, and ClosestMatchTime visibility through StringToInvisibleConverter.
                bindingSet.Bind(this)
                    .For(nameof(MatchTime))
                    .To(vm => vm.MatchTimeString);

                bindingSet.Bind(ClosestMatchTime)
                    .For(v => v.Visibility)
                    .To(vm => vm.MatchTimeString)
                    .WithConversion<StringToInvisibleConverter>();

                // The And combiner makes the divider visible only when HasStadiumButtons and
                // HasTicket are both true; false from a Visible binding sets Gone.
                bindingSet.Bind(YourTicketsButtonsTopDivider)
                    .For(v => v.BindVisible())
                    .ByCombining("And", vm => vm.HasStadiumButtons, vm => vm.HasTicket);

                bindingSet.Bind(BuyTicketsButtonsView)
                    .For(v => v.BindVisible())
                    .To(vm => vm.IsBuyTicketButtonsViewVisible);

                bindingSet.Bind(BuyTicketsButtonsTopDivider)
                    .For(v => v.BindVisible())
                    .To(vm => vm.IsWinlineKoefVisible);

                bindingSet.Bind(BuyTicketsButton)
                    .For(v => v.BindText())
                    .To(vm => vm.BuyTicketsTitle);

                bindingSet.Bind(BuyTicketsButton)
                    .For(v => v.BindVisible())
                    .To(vm => vm.TicketsAvailable);

                bindingSet.Bind(BuyTicketsButton)
                    .For(v => v.BindClick())
                    .To(vm => vm.BuyTicketsCommand);

                bindingSet.Bind(TranslationsButton)
                    .For(v => v.BindText())
                    .To(vm => vm.TranslationsTitle);

                bindingSet.Bind(TranslationsButton)
                    .For(v => v.BindVisible())
                    .To(vm => vm.TranslationsAvailable);

                bindingSet.Bind(TranslationsButton)
                    .For(v => v.BindClick())
                    .To(vm => vm.TvBroadcastCommand);

                // Both freebet blocks share FreebetTitle and FreebetCommand; which block appears
                // depends only on IsWinlineFreebetSmall and IsWinlineFreebetBig.
                bindingSet.Bind(WinlineFreebetSmall)
                    .For(v => v.BindVisible())
                    .To(vm => vm.IsWinlineFreebetSmall);

                bindingSet.Bind(WinlineButtonSmall)
                    .For(v => v.BindText())
                    .To(vm => vm.FreebetTitle);

                bindingSet.Bind(WinlineButtonSmall)
                    .For(v => v.BindClick())
                    .To(vm => vm.FreebetCommand);

                bindingSet.Bind(WinlineFreebetBig)
                    .For(v => v.BindVisible())
                    .To(vm => vm.IsWinlineFreebetBig);

                bindingSet.Bind(WinlineButtonBig)
                    .For(v => v.BindText())
                    .To(vm => vm.FreebetTitle);

                bindingSet.Bind(WinlineButtonBig)
                    .For(v => v.BindClick())
                    .To(vm => vm.FreebetCommand);

                bindingSet.Bind(this)
                    .For(nameof(IsWinlineStretchable))
                    .To(vm => vm.IsWinlineStretchable);

                bindingSet.Bind(MeldabexLogo)
                    .For(v => v.BindVisible())
                    .To(vm => vm.IsMeldabexLogoVisible);
            }
        }
    }
}
