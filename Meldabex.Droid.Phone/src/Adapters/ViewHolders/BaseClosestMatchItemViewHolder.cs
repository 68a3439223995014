/*
 * Abstract card view holder for a closest-match list item. DoInit first lets the base set up, then
 * looks up every child view by resource id into the public properties. BindData then uses those
 * views to connect them to a BaseClosestMatchItemVm through an MvvmCross fluent binding set, so
 * the views must be found before binding. The view model's TourStyle drives the backgrounds
 * through this class's own TourStyle setter and the text colours through
 * TourStyleTextColorValueConverter, with "#2E2F3D" as the converter parameter. Subclasses extend
 * both steps by calling the base first, and can react to a style change by overriding
 * OnTourStyleChanged.
 */
using System.Linq.Expressions;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.API.Models;
using Meldabex.Droid.Phone.Converters.Tables;
using Meldabex.Core.ViewModels.Main.Items.ClosestMatch;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Converters;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders
{
	public abstract class BaseClosestMatchItemViewHolder : CardViewHolder
	{
		/// <summary>
		/// Backing field so the getter returns the last style applied; all visual work happens in
		/// the setter.
		/// </summary>
		private TourStyle _tourStyle;

		public BaseClosestMatchItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
		{
		}

		public View LigaBgView { get; set; }
		public ImageView HomeTeamLogoCircle { get; set; }
		public GlideImageView HomeTeamLogoImage { get; set; }
		public ImageView OnRoadTeamLogoCircle { get; set; }
		public GlideImageView OnRoadTeamLogoImage { get; set; }
		public TextView ClosestMatchDate { get; set; }
		public TextView ClosestMatchTime { get; set; }
		public TextView Tournament { get; set; }
		public TextView TournamentStage { get; set; }
		public View ScorePanel { get; set; }
		public TextView HomeTeamTitle { get; set; }
		public TextView HomeTeamScore { get; set; }
		public TextView ScoreSeparator { get; set; }
		public TextView OnRoadTeamScore { get; set; }
		public TextView OnRoadTeamTitle { get; set; }
		public ImageView MeldabexLogo { get; set; }

		/// <summary>
		/// Setter-only property, so it can only be bound by its string name. True shrinks both
		/// score texts to 16sp; false returns at once and leaves the current sizes untouched.
		/// </summary>
		public bool HasLongNames
		{
			set
			{
				if (!value)
					return;

				HomeTeamScore.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 16); // Задаем в с# диминсион, чтобы перетирались сразубе
				OnRoadTeamScore.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 16);
			}
		}

		/// <summary>
		/// The setter first resets the score panel to the default gradient, so a recycled holder
		/// moving from a championship style to another style does not keep the yellow panel.
		/// LigaBgView is shown only for the two championship styles and is hidden otherwise. For
		/// example, ChampionatStyle2 gives a yellow score panel and a visible black league
		/// background, while any other value gives the default panel and a hidden league
		/// background.
		/// </summary>
		public TourStyle TourStyle
		{
			get => _tourStyle;
			set
			{
				_tourStyle = value;
				ScorePanel.SetBackgroundResource(Resource.Drawable.score_panel_gradient);
				LigaBgView.Visibility = value == TourStyle.ChampionatStyle1 || value == TourStyle.ChampionatStyle2
					? ViewStates.Visible
					: ViewStates.Gone;

				switch (value)
				{
					case TourStyle.ChampionatStyle1:
						ScorePanel.SetBackgroundResource(Resource.Drawable.score_panel_gradient_yellow);
						LigaBgView.SetBackgroundResource(Resource.Drawable.closestMatchBackgroundYellow);
						break;
					case TourStyle.ChampionatStyle2:
						ScorePanel.SetBackgroundResource(Resource.Drawable.score_panel_gradient_yellow);
						LigaBgView.SetBackgroundResource(Resource.Drawable.closestMatchBackgroundBlack);
						break;
				}

				OnTourStyleChanged();
			}
		}

		/// <summary>
		/// Hook that runs after the setter has applied the style's backgrounds and visibility; the
		/// base version does nothing.
		/// </summary>
		protected virtual void OnTourStyleChanged()
		{
		}

		/// <summary>
		/// Calls base.DoInit first, then assigns each property from its id, so the views are in
		/// place before BindData runs.
		/// </summary>
		protected override void DoInit(View view)
		{
			base.DoInit(view);

			LigaBgView = view.FindViewById<View>(Resource.Id.ligaBgView);
			HomeTeamLogoCircle = view.FindViewById<ImageView>(Resource.Id.imageView2);
			HomeTeamLogoImage = view.FindViewById<GlideImageView>(Resource.Id.imageView3);
			OnRoadTeamLogoCircle = view.FindViewById<ImageView>(Resource.Id.imageView4);
			OnRoadTeamLogoImage = view.FindViewById<GlideImageView>(Resource.Id.imageView5);
			ClosestMatchDate = view.FindViewById<TextView>(Resource.Id.textView1);
			ClosestMatchTime = view.FindViewById<TextView>(Resource.Id.textView2);
			Tournament = view.FindViewById<TextView>(Resource.Id.mainTitle);
			TournamentStage = view.FindViewById<TextView>(Resource.Id.tournament);
			ScorePanel = view.FindViewById<View>(Resource.Id.scorePanel);
			HomeTeamTitle = view.FindViewById<TextView>(Resource.Id.textView3);
			HomeTeamScore = view.FindViewById<TextView>(Resource.Id.textView4);
			ScoreSeparator = view.FindViewById<TextView>(Resource.Id.scoreSeparator);
			OnRoadTeamScore = view.FindViewById<TextView>(Resource.Id.textView6);
			OnRoadTeamTitle = view.FindViewById<TextView>(Resource.Id.textView5);
		}

		/// <summary>
		/// The base bindings are set up first. All bindings in this set are applied when the using
		/// block disposes the set.
		/// </summary>
		protected override void BindData()
		{
			base.BindData();

			using (var bindingSet = this.CreateBindingSet<BaseClosestMatchItemViewHolder, BaseClosestMatchItemVm>())
			{
				// Pushes the view model's TourStyle into this holder's TourStyle setter, which
				// switches the backgrounds and calls OnTourStyleChanged.
				bindingSet.Bind(this).For(v => v.TourStyle).To(vm => vm.TourStyle);

				bindingSet.Bind(Tournament).For("TextColor").To(vm => vm.TourStyle)
					.WithConversion(new TourStyleTextColorValueConverter(), "#2E2F3D");
				bindingSet.Bind(HomeTeamTitle).For("TextColor").To(vm => vm.TourStyle)
					.WithConversion(new TourStyleTextColorValueConverter(), "#2E2F3D");
				bindingSet.Bind(HomeTeamScore).For("TextColor").To(vm => vm.TourStyle)
					.WithConversion(new TourStyleTextColorValueConverter(), "#2E2F3D");
				bindingSet.Bind(ScoreSeparator).For("TextColor").To(vm => vm.TourStyle)
					.WithConversion(new TourStyleTextColorValueConverter(), "#2E2F3D");
				bindingSet.Bind(OnRoadTeamTitle).For("TextColor").To(vm => vm.TourStyle)
					.WithConversion(new TourStyleTextColorValueConverter(), "#2E2F3D");
				bindingSet.Bind(OnRoadTeamScore).For("TextColor").To(vm => vm.TourStyle)
					.WithConversion(new TourStyleTextColorValueConverter(), "#2E2F3D");

				// The circle drawable is chosen by the converter from whether the team is our
				// team, while the logo image is loaded from the team's LogoBase64 value through
				// ImageUrl.
				bindingSet.Bind(HomeTeamLogoCircle).For("DrawableId").To(vm => vm.HomeTeam.IsOurTeam)
					.WithConversion(new TeamLogoCircleValueConverter());
				bindingSet.Bind(HomeTeamLogoImage).For(v => v.ImageUrl).To(vm => vm.HomeTeam.LogoBase64);
				bindingSet.Bind(OnRoadTeamLogoCircle).For("DrawableId").To(vm => vm.OnTheRoadTeam.IsOurTeam)
					.WithConversion(new TeamLogoCircleValueConverter());
				bindingSet.Bind(OnRoadTeamLogoImage).For(v => v.ImageUrl).To(vm => vm.OnTheRoadTeam.LogoBase64);
				bindingSet.Bind(ClosestMatchDate).For(v => v.BindText()).To(vm => vm.MatchDateString);
				bindingSet.Bind(ClosestMatchTime).For(v => v.BindText()).To(vm => vm.MatchTimeString);
				// Bound by its string name because HasLongNames has no getter.
				bindingSet.Bind(this).For("HasLongNames").To(vm => vm.HasLongNames);
				
				// The "SpannableString" combiner builds the styled title from the team name, the
				// style-dependent colour and a font size worked out from both team names, so the
				// home and away titles get the same size input.
				bindingSet.Bind(HomeTeamTitle).For(v => v.TextFormatted).ByCombining("SpannableString",
					"HomeTeam.Name",
					"TourStyleTextColor(TourStyle, '#2E2F3D')",
					"TeamNameFontSize(HomeTeam.Name, OnTheRoadTeam.Name)");
				bindingSet.Bind(HomeTeamScore).For(v => v.BindText()).To(vm => vm.Score.HomeTeamScore);
				bindingSet.Bind(HomeTeamScore).For("TextColor").To(vm => vm.TourStyle)
					.WithConversion(new TourStyleTextColorValueConverter(), "#2E2F3D");
				bindingSet.Bind(ScoreSeparator).For("TextColor").To(vm => vm.TourStyle)
					.WithConversion(new TourStyleTextColorValueConverter(), "#2E2F3D");
				bindingSet.Bind(OnRoadTeamScore).For(v => v.BindText()).To(vm => vm.Score.OnTheRoadTeamScore);
				bindingSet.Bind(OnRoadTeamScore).For("TextColor").To(vm => vm.TourStyle)
					.WithConversion(new TourStyleTextColorValueConverter(), "#2E2F3D");
				bindingSet.Bind(OnRoadTeamTitle).For(v => v.TextFormatted).ByCombining("SpannableString",
					"OnTheRoadTeam.Name",
					"TourStyleTextColor(TourStyle, '#2E2F3D')",
					"TeamNameFontSize(HomeTeam.Name, OnTheRoadTeam.Name)");

				bindingSet.Bind(Tournament).For(v => v.BindText()).To(vm => vm.TournamentName);
				bindingSet.Bind(Tournament).For("TextColor").To(vm => vm.TourStyle)
					.WithConversion(new TourStyleTextColorValueConverter(), "#2E2F3D");
				bindingSet.Bind(TournamentStage).For(v => v.BindText()).To(vm => vm.TournamentStage);
			}
		}
	}
}
