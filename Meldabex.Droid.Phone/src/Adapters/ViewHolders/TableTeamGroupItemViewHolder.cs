/*
 * Shows a group of table rows as a card holding a nested vertical list. DoInit sets up a layout
 * manager, a bindable adapter and a template that maps each TablesTeamItemVm to a
 * TablesTeamItemViewHolder. BindData fills the list from the group's Items. It adds no dividers or
 * click binding, unlike the match group holder.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Main.Frames.Tables;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Core.ViewModels.Tables.Items;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders
{
    public class TableTeamGroupItemViewHolder : CardViewHolder<TableTeamGroupItemVm>
    {
        public MvxRecyclerView Table { get; set; }

        public TableTeamGroupItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context) { }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            Table = view.FindViewById<MvxRecyclerView>(2131297237);
            // The layout manager and adapter must be set here, before BindData assigns
            // ItemsSource.
            Table.SetLayoutManager(new LinearLayoutManager(view.Context, LinearLayoutManager.Vertical, false));
            Table.Adapter = new RecycleViewBindableAdapter(BindingContext);
            Table.ItemTemplateSelector = new TemplateSelector()
             .AddElement<TablesTeamItemVm, TablesTeamItemViewHolder>(2131493097);
        }

        protected override void BindData()
        {
            base.BindData();

            var set = this.CreateBindingSet<TableTeamGroupItemViewHolder, TableTeamGroupItemVm>();

            // Only the items are bound, so taps on rows are not routed to any command.
            set.Bind(Table)
                .For(v => v.ItemsSource)
                .To(vm => vm.Items);

            set.Apply();
        }
    }
}
