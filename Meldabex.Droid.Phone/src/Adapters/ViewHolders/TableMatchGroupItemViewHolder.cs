/*
 * Shows a group of matches as a card holding a nested vertical list. DoInit builds that list with
 * dividers, a bindable adapter and a template that maps each MatchItemVM to a MatchItemViewHolder.
 * BindData then feeds it the group's MatchItems and routes item clicks to SelectionChangedCommand.
 */
using Android.Views;
using AndroidX.Core.Content.Resources;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Main.Frames.Tables;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Core.ViewModels.Matches.Items;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders
{
    public class TableMatchGroupItemViewHolder : CardViewHolder<TableMatchGroupItemVm>
    {
        public TableMatchGroupItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context) { }

        public MvxRecyclerView Matches { get; set; }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            Matches = view.FindViewById<MvxRecyclerView>(2131296859);
            // The decoration draws the divider drawable set below between rows.
            var itemView = new ExceptLastDividerItemDecoration(view.Context, 1);
            itemView.Drawable = ResourcesCompat.GetDrawable(view.Resources, 2131165663, view.Context.Theme);
            Matches.AddItemDecoration(itemView);
            Matches.SetLayoutManager(new LinearLayoutManager(view.Context, LinearLayoutManager.Vertical, false));
            // With nested scrolling off, the inner list does not scroll on its own, and the outer
            // list handles scrolling.
            Matches.NestedScrollingEnabled = false;
            // The adapter shares this holder's BindingContext.
            Matches.Adapter = new RecycleViewBindableAdapter(BindingContext);
            Matches.ItemTemplateSelector = new TemplateSelector()
             .AddElement<MatchItemVM, MatchItemViewHolder>(2131493095);
        }

        protected override void BindData()
        {
            base.BindData();

            var set = this.CreateBindingSet<TableMatchGroupItemViewHolder, TableMatchGroupItemVm>();

            set.Bind(Matches)
                .For(v => v.ItemsSource)
                .To(vm => vm.MatchItems);

            // A tap on any match row runs the group's SelectionChangedCommand.
            set.Bind(Matches)
                .For(v => v.ItemClick)
                .To(vm => vm.SelectionChangedCommand);

            set.Apply();
        }
    }
}
