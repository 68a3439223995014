/*
 * Shows one team's row in a table: its number, name, match count and score. The text comes from
 * the unshown layout or base class. This class only binds the row's IsOurTeam flag, whose setter
 * recolors all four text views.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Tables.Items;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders
{
    public class TablesTeamItemViewHolder : CardViewHolder<TablesTeamItemVm>
    {
        public TablesTeamItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context) { }

        public TextView Number { get; set; }

        public TextView TeamName { get; set; }

        public TextView MatchesCount { get; set; }

        public TextView Score { get; set; }

        /// <summary>
        /// This is the write-only target of the string-named "IsOurTeam" binding. It uses the views
        /// found in DoInit, so those views must exist before the binding first fires.
        /// </summary>
        public bool IsOurTeam
        {
            set
            {
                var blue = Color.ParseColor("#009ee1");
                var textColor = Color.ParseColor("#2f2f3c");
                // True gives blue on all four views, and false gives the dark text color. Both
                // colors are parsed again on every set.
                var color = value ? blue : textColor;

                Number.SetTextColor(color);
                MatchesCount.SetTextColor(color);
                TeamName.SetTextColor(color);
                Score.SetTextColor(color);
            }
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            Number = view.FindViewById<TextView>(2131296970);
            TeamName = view.FindViewById<TextView>(2131297264);
            MatchesCount = view.FindViewById<TextView>(2131296858);
            Score = view.FindViewById<TextView>(2131297103);
        }

        protected override void BindData()
        {
            base.BindData();

            var set = this.CreateBindingSet<TablesTeamItemViewHolder, TablesTeamItemVm>();

            // Bind() with no view targets the holder itself, so the flag reaches the IsOurTeam
            // setter by name.
            set.Bind()
                .For("IsOurTeam")
                .To(vm => vm.IsOurTeam);

            set.Apply();
        }
    }
}
