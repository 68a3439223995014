/*
 * Shows a statistics section made of a title image chosen by app language, a list of statistic
 * groups drawn as StatisticGroupItemViewHolder rows, and an all-stats label that opens the full
 * statistics. DoInit sets up the views and the touch handler that fires on release. BindData binds
 * the groups and whether the all-stats label is visible.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core;
using Meldabex.Core.Resources.Main;
using Meldabex.Core.ViewModels.Matches.Match.Items;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout;
using Meldabex.Droid.Phone.Listeners;
using View = Android.Views.View;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab
{
    public class StatisticsSectionItemViewHolder : CardViewHolder<StatisticSectionViewModel>
    {
        private BindableLinearLayout contentRecyclerView;

        private TextView fullStatisticTextView;

        /// <summary>
        /// This property is getter-only with no value assigned, so it returns false here and the
        /// title image is Gone unless a derived holder overrides it.
        /// </summary>
        public virtual bool IsShowWinline { get; }

        public StatisticsSectionItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            contentRecyclerView = view.FindViewById<BindableLinearLayout>(Resource.Id.ContentRecyclerView);
            fullStatisticTextView = view.FindViewById<TextView>(Resource.Id.FullStatisticTextView);

            // The language check picks the Russian or English title image. It is read only once at
            // init, so a later language change affects only holders created after it.
            bool isru = AppSettings.SettingsCulture.IsRussianLanguage();

            view.FindViewById<ImageView>(Resource.Id.WinLineTitleImageView).SetImageResource(isru ? Resource.Drawable.winline_title : Resource.Drawable.winline_title_en);
            view.FindViewById<ImageView>(Resource.Id.WinLineTitleImageView).Visibility = IsShowWinline ? ViewStates.Visible : ViewStates.Gone;

            // The label text is set once and upper-cased using the current culture's rules.
            fullStatisticTextView.Text = MainResources.AllStats.ToUpper();
            contentRecyclerView.IsFixedSize = false;
            contentRecyclerView.Adapter = new BindableLinearLayoutAdapter(view.Context, BindingContext);
            contentRecyclerView.ItemTemplateSelector = new TemplateSelector()
                .AddElement<StatisticGroupItemViewModel, StatisticGroupItemViewHolder>(Resource.Layout.item_statistic_group);

            // Runs the command only when the touch is released; the touch is consumed so the
            // release arrives here.
            fullStatisticTextView.SetOnTouchListener(new ViewOnTouchListener((v, e) =>
            {
                if (e.Action == MotionEventActions.Up)
                {
                    // The null-conditionals make a release do nothing when the view model or the
                    // command is not yet set.
                    ViewModel?.OpenAllStatisticCommand?.Execute();
                }
                return true;
            }));
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();

            set.Bind(contentRecyclerView).For(v => v.ItemsSource).To(vm => vm.Items);
            set.Bind(fullStatisticTextView).For(v => v.BindVisible()).To(vm => vm.CanShowFullStatistic);
        }
    }
}
