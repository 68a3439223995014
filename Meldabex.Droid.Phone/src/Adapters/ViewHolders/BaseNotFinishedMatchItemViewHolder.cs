/*
 * Abstract view holder for a match that has not finished, adding the betting coefficient panel, a
 * freebet button, a nested list of stadium buttons and a tickets button to the closest-match card.
 * DoInit finds these views and sets up the nested RecyclerView's adapter and template selector.
 * BindData then binds everything to a BaseNotFinishedClosestMatchItemVm on top of the base
 * bindings.
 */
using System.Linq.Expressions;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Main.Items.ClosestMatch;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Converters;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders
{
	public abstract class BaseNotFinishedMatchItemViewHolder : BaseClosestMatchItemViewHolder
	{
		public BaseNotFinishedMatchItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
		{
		}

		public View WinlineKoefView { get; set; }
		public View WinlineKoefContainerView { get; set; }
		public CardView Koef1View { get; set; }
		public CardView Koef3View { get; set; }
		public TextView Koef1Value { get; set; }
		public TextView Koef2Value { get; set; }
		public TextView Koef3Value { get; set; }
		public View FreebetButton { get; set; }
		public TextView FreebetTitle { get; set; }
		public View OnStadiumButtons { get; set; }
		public MvxRecyclerView ButtonsRecyclerView { get; set; }
		public View YourTicketsButton { get; set; }
		public TextView YourTicketsButtonTitle { get; set; }

		/// <summary>
		/// True gives the white rounded background and false the dark one. It is bound to
		/// IsOurTeamHomeMatch, while Koef3 gets the inverted value, so exactly one of the two is
		/// white. For example, a home match makes Koef1 white and Koef3 dark.
		/// </summary>
		public bool Koef1ValueViewBackground
		{
			set => Koef1View.SetBackgroundResource(value ? Resource.Drawable.text_radius_5_white : Resource.Drawable.text_radius_5_dark);
		}
		
		public bool Koef3ValueViewBackground
		{
			set => Koef3View.SetBackgroundResource(value ? Resource.Drawable.text_radius_5_white : Resource.Drawable.text_radius_5_dark);
		}

		protected override void DoInit(View view)
		{
			base.DoInit(view);
			WinlineKoefView = view.FindViewById<View>(Resource.Id.winlineContainerView);
			WinlineKoefContainerView = view.FindViewById<View>(Resource.Id.koef1button);
			Koef1View = view.FindViewById<CardView>(Resource.Id.koef1View);
			Koef3View = view.FindViewById<CardView>(Resource.Id.koef3View);
			Koef1Value = view.FindViewById<TextView>(Resource.Id.koef1Value);
			Koef2Value = view.FindViewById<TextView>(Resource.Id.koef2Value);
			Koef3Value = view.FindViewById<TextView>(Resource.Id.koef3Value);
			FreebetButton = view.FindViewById<View>(Resource.Id.freebetButton);
			FreebetTitle = view.FindViewById<TextView>(Resource.Id.freebetTitle);
			OnStadiumButtons = view.FindViewById<View>(Resource.Id.onStadiumButtonsView);
			YourTicketsButton = view.FindViewById<View>(Resource.Id.yourTicketsButton);
			YourTicketsButtonTitle = view.FindViewById<TextView>(Resource.Id.yourTicketsButtonTitle);
			ButtonsRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.onStadiumButtonsRecyclerView);
			// The adapter reuses this holder's binding context. The template selector maps each
			// ClosestMatchButtonItemVm to the item_onstadium_button layout with a CardViewHolder.
			// Both are set here so they exist before BindData binds ItemsSource.
			ButtonsRecyclerView.Adapter = new RecycleViewBindableAdapter((IMvxAndroidBindingContext)BindingContext);
			ButtonsRecyclerView.ItemTemplateSelector = new TemplateSelector()
				.AddElement<ClosestMatchButtonItemVm, CardViewHolder>(Resource.Layout.item_onstadium_button);
		}

		protected override void BindData()
		{
			base.BindData();

			using (var bindingSet = this.CreateBindingSet<BaseNotFinishedMatchItemViewHolder, BaseNotFinishedClosestMatchItemVm>())
			{
				bindingSet.Bind(WinlineKoefView).For(v => v.BindVisible()).To(vm => vm.IsWinlineKoefVisible);
				// A click on the coefficient container, not on the individual values, runs
				// KoefButtonCmd.
				bindingSet.Bind(WinlineKoefContainerView).For(v => v.BindClick()).To(vm => vm.KoefButtonCmd);
				bindingSet.Bind(this).For("Koef1ValueViewBackground").To(vm => vm.MatchModel.IsOurTeamHomeMatch);
				bindingSet.Bind(Koef1Value).For(v => v.BindText()).To(vm => vm.Koef1Value);
				bindingSet.Bind(Koef2Value).For(v => v.BindText()).To(vm => vm.Koef2Value);
				bindingSet.Bind(this).For("Koef3ValueViewBackground").To(vm => vm.MatchModel.IsOurTeamHomeMatch)
					.WithConversion(new InvertedBoolValueConverter());
				bindingSet.Bind(Koef3Value).For(v => v.BindText()).To(vm => vm.Koef3Value);
				bindingSet.Bind(FreebetButton).For(v => v.BindClick()).To(vm => vm.FreebetButtonCmd);
				bindingSet.Bind(FreebetTitle).For(v => v.BindText()).To(vm => vm.FreebetTitle);
				// The "And" combiner shows the on-stadium block only when the view model has both
				// stadium buttons and a ticket.
				bindingSet.Bind(OnStadiumButtons).For(v => v.BindVisible()).ByCombining("And", vm => vm.HasStadiumButtons, vm => vm.HasTicket);
				bindingSet.Bind(YourTicketsButton).For(v => v.BindClick()).To(vm => vm.YourTicketsCommand);
				bindingSet.Bind(YourTicketsButton).For(v => v.BindVisible()).To(vm => vm.HasTicket);
				bindingSet.Bind(YourTicketsButtonTitle).For(v => v.BindText()).To(vm => vm.YourTicketsTitle);
				
				// The list takes its items from Buttons, and an item click is passed to
				// ButtonSelectionChangedCmd. The list's own visibility depends on
				// HasStadiumButtons alone.
				bindingSet.Bind(ButtonsRecyclerView).For(v => v.ItemsSource).To(vm => vm.Buttons);
				bindingSet.Bind(ButtonsRecyclerView).For(v => v.ItemClick).To(vm => vm.ButtonSelectionChangedCmd);
				bindingSet.Bind(ButtonsRecyclerView).For(v => v.BindVisible()).To(vm => vm.HasStadiumButtons);
			}
		}
	}
}
