/*
 * Shows new podcast episodes in a recycler list bound to NewEpisodesViewModel, with a back control
 * bound to CloseCommand. OnCreateView lets the base create the view, then finds the controls and
 * attaches the recycler's adapter and row template before Bind wires them to the view model.
 */
using Android.Views;
using MvvmCross.DroidX.RecyclerView;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Core.ViewModels.Media.Items.Podcasts;
using Meldabex.Droid.Phone.Base.Fragments;
using Meldabex.Droid.Phone.Base.Listeners;
using Meldabex.Droid.Phone.Views._base;
using MvvmCross.Plugin;
using MvvmCross.Platforms.Android.Binding;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Droid.Phone.Views.ViewHolders.Media.Podcasts;

namespace Meldabex.Droid.Phone.Views.Media
{
    public class NewEpisodesFragment : MeldabexCommonFragment<NewEpisodesViewModel>
    {
        private MvxRecyclerView contentRecyclerView;
        private View backView;

        public NewEpisodesFragment() : base(2131493249)
        {
            StatusBarType = Enums.StatusBarType.White;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater,container, savedInstanceState);
            // Must run before Bind, because Bind targets contentRecyclerView and backView, which
            // stay null until they are found here.
            InitializeControls(view);
            Bind();
            return view;
        }

        private void InitializeControls(View view)
        {
            // FindViewById returns null when the id is not in the inflated layout, and the adapter
            // assignment below would then throw.
            contentRecyclerView = view.FindViewById<MvxRecyclerView>(2131296515);
            backView = view.FindViewById<View>(2131296392);
            

            // Reuses the selected-episode row holder and layout, so new episodes look the same as
            // saved ones.
            contentRecyclerView.Adapter = new Adapters.RecycleViewBindableAdapter((MvvmCross.Platforms.Android.Binding.BindingContext.IMvxAndroidBindingContext)BindingContext);
            contentRecyclerView.ItemTemplateSelector = new TemplateSelector()
                .AddElement<EpisodeItemViewModel, SelectedEpisodeItemViewHolder>(2131493081);
        }

        private void Bind()
        {
            // Disposing the set at the end of Bind applies every binding declared on it.
            using var set = CreateBindingSet();
            set.Bind(backView)
                .For(v => v.BindClick())
                .To(vm => vm.CloseCommand);

            // The adapter is already attached by this point, so the items have somewhere to render
            // when they arrive.
            set.Bind(contentRecyclerView)
                .For(v => v.ItemsSource)
                .To(vm => vm.Items);

            // Tapping a row opens that episode through ShowEpisodeCommand.
            set.Bind(contentRecyclerView)
                .For(v => v.ItemClick)
                .To(vm => vm.ShowEpisodeCommand);
        }
    }
}
